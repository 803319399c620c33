/*
 * Compresses an uploaded fare tap file on one shared static background worker. CompressFareFile
 * checks the two streams, stores the callback and starts the worker. The work step loads taps with
 * FareTapLoader and reports the loaded count about once a second. It then groups the taps by
 * normalized stop name and quarter hour, and writes one line per stop to the output stream. On
 * completion, a worker error is rethrown; otherwise the output stream goes to the stored callback.
 * Only one compression can run at a time, because the single worker rejects a start while it is
 * busy.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.IO;
using System.Text;
using System.Threading;
using BingVis.SilverlightClient.Common;

namespace BingVis.SilverlightClient.GoogleTransit
{
    public static class FareFileCompressor
    {
        /// <summary>
        /// Raised from the worker's progress handler with the number of taps loaded so far.
        /// </summary>
        public static event CompressorProgressChangedEvent CompressorProgressChanged;

        /// <summary>
        /// Set by CompressFareFile and read in Compressor_Completed, so every call shares this one
        /// slot.
        /// </summary>
        private static Action<Stream> _finishedCallback;
        private static BackgroundWorker _compressorWorker = new BackgroundWorker()
        {
            WorkerReportsProgress = true,
            WorkerSupportsCancellation = false
        };

        static FareFileCompressor()
        {
            _compressorWorker.DoWork += new DoWorkEventHandler(Compressor_DoWork);
            _compressorWorker.ProgressChanged += new ProgressChangedEventHandler(_compressorWorker_ProgressChanged);
            _compressorWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Compressor_Completed);
        }

        private static void _compressorWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // UserState carries the tap count passed to ReportProgress in the work step, so the
            // cast to int holds.
            if (CompressorProgressChanged != null)
                CompressorProgressChanged(sender, new CompressorProgressChangedEventArgs { Count = (int)e.UserState });
        }

        private static void Compressor_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            CompressArgs args = e.Argument as CompressArgs;

            // Wraps the uploaded stream as a GTFS file under a fixed name so the existing loader
            // can read it.
            GTFSFile file = new GTFSFile("ClientFile/uploaded.txt", "uploaded.txt", args.FareFile);
            FareTapLoader loader = new FareTapLoader(file);
            loader.ProcessFile();

            // Waits while the loader reports Processing, reporting the count each second; the
            // percentage argument is always 0.
            while (loader.Processing)
            {
                Thread.Sleep(1000);
                worker.ReportProgress(0, loader.Items.Count);
            }

            var buffy = new StringBuilder();

            // Grouping on the normalized name puts spellings the lookup maps together, such as
            // "Park Street" and "park st.", into one row.
            var stops = from x in loader.Items
                        group x by FareStopLookup.GetStopName(x.StopName);

            foreach (var s in stops)
            {
                // A comma in the name goes back to the underscore it was read as, so the name stays
                // one value; GetStopName turns it into a comma again when the name is compared.
                buffy.Append(FareStopLookup.GetStopName(s.First().StopName).Replace(",", "_"));
                var taps = from y in s
                           group y by y.Time.GetQuarterHour();

                // Each output row is the stop name followed by ",quarterHour|total" pairs, for
                // example a stop with taps of 1.70 and 2.00 in one quarter hour gives ",...|3.70".
                // The amount always has a decimal point, as a decimal comma would split the value.
                foreach (var t in taps)
                {
                    buffy.AppendFormat(",{0:g}|{1}", t.First().Time.GetQuarterHour(), t.Sum(qf=>qf.Amount).ToString("0.00", CultureInfo.InvariantCulture));
                }

                buffy.AppendLine();
            }

            // The writer is flushed but not closed, so the caller's stream stays open when it is
            // handed to the callback.
            StreamWriter stream = new StreamWriter(args.CompressedFareFile);
            stream.Write(buffy.ToString());
            stream.Flush();

            // Compressor_Completed passes this result to the callback as a Stream.
            e.Result = args.CompressedFareFile;
        }

        private static void Compressor_Completed(object sender, RunWorkerCompletedEventArgs args)
        {
            // Rethrowing here makes a failure in the work step surface on the completion side
            // instead of being lost.
            if (args.Error != null)
                throw args.Error;

            if (_finishedCallback != null)
                _finishedCallback(args.Result as Stream);
        }

        public static void CompressFareFile(Stream fareFile, Stream compressedFile, Action<Stream> finishedCallback)
        {
            // Checked before the worker starts, so bad streams fail on the caller's thread.
            if (!fareFile.CanRead)
                throw new ArgumentException("Cannot read from Fare File Stream");
            if (!compressedFile.CanWrite)
                throw new ArgumentException("Cannot write to Compressed File Stream.");
            _finishedCallback = finishedCallback;
            _compressorWorker.RunWorkerAsync(new CompressArgs(fareFile, compressedFile));
        }

        /// <summary>
        /// Packs both streams into the single argument that RunWorkerAsync accepts.
        /// </summary>
        private class CompressArgs
        {
            public Stream FareFile { get; private set; }
            public Stream CompressedFareFile { get; private set; }

            public CompressArgs(Stream ffp, Stream cfp)
            {
                FareFile = ffp;
                CompressedFareFile = cfp;
            }
        }
    }
}
