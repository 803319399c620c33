using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.IO;

using BingVis.Common;

namespace BingVis.GoogleTransit
{
    /// <summary>
    /// Writes one line per standardized stop, listing the summed fare amount for each quarter hour,
    /// for CompressedFareTapLoader to read back.
    /// </summary>
    public static class FareFileCompressor
    {
        /// <summary>
        /// One worker and one callback are shared by all calls, so a second call while a
        /// compression is running makes RunWorkerAsync throw.
        /// </summary>
        private static Action<string> _finishedCallback = null;
        private static BackgroundWorker _compressorWorker;

        static FareFileCompressor()
        {
            _compressorWorker = new BackgroundWorker();
            _compressorWorker.WorkerReportsProgress = false;
            _compressorWorker.WorkerSupportsCancellation = false;

            _compressorWorker.DoWork += new DoWorkEventHandler(Compressor_DoWork);
            _compressorWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Compressor_Completed);
        }

        private static void Compressor_DoWork(object sender, DoWorkEventArgs e)
        {
            CompressArgs args = e.Argument as CompressArgs;

            GTFSFile file = new GTFSFile(args.FareFilePath);
            FareTapLoader loader = new FareTapLoader(file);

            // The loader has its own worker, so this thread polls once a second until that worker
            // has finished.
            loader.ProcessFile();

            while (loader.Processing)
                Thread.Sleep(1000);

            var sb = new StringBuilder();

            // Taps are grouped by standardized stop name, so "Park Street" and "park st." fall
            // into one group.
            foreach (var stopGroup in loader.Items.GroupBy(x => FareStopLookup.GetStopName(x.StopName)))
            {
                // A comma in the name goes back to the underscore it was read as, so the name stays
                // one value; GetStopName turns it into a comma again when the name is compared.
                sb.Append(FareStopLookup.GetStopName(stopGroup.First().StopName).Replace(",", "_"));

                // Taps that fall in the same quarter hour are summed, for example 1.70 and 2.00 at
                // 8:05 and 8:10 give one entry of 3.70.
                foreach (var timeGroup in stopGroup.GroupBy(y => BingVis.Common.DateTimeExtensions.GetQuarterHour(y.Time)))
                {
                    // The time is written with the short "g" format, in the current culture, and
                    // must be readable by DateTime.Parse when the file is loaded back. The amount
                    // always has a decimal point, as a decimal comma would split the value.
                    sb.AppendFormat(",{0:g}|{1}",
                        BingVis.Common.DateTimeExtensions.GetQuarterHour(timeGroup.First().Time),
                        timeGroup.Sum(qf => qf.Amount).ToString("0.00", CultureInfo.InvariantCulture));

                }
                sb.AppendLine();
            }

            File.WriteAllText(args.CompressedFilePath, sb.ToString());
            e.Result = args.CompressedFilePath;
        }

        private static void Compressor_Completed(object sender, RunWorkerCompletedEventArgs args)
        {
            // Rethrowing here raises the worker's error on the thread that handles completion, and
            // the callback is not invoked.
            if (args.Error != null)
                throw args.Error;

            if (_finishedCallback != null)
                _finishedCallback(args.Result as string);
        }

        public static void CompressFareFile(string fareFileFullPath, string compressedFileFullPath, Action<string> finishedCallback)
        {
            if (!File.Exists(fareFileFullPath))
                throw new ArgumentException("Specified Fare File does not exist");

            _finishedCallback = finishedCallback;
            _compressorWorker.RunWorkerAsync(new CompressArgs(fareFileFullPath, compressedFileFullPath));
        }

        private class CompressArgs
        {
            public string FareFilePath { get; private set; }
            public string CompressedFilePath { get; private set; }

            public CompressArgs(string ffp, string cfp)
            {
                FareFilePath = ffp;
                CompressedFilePath = cfp;
            }
        }
    }
}
