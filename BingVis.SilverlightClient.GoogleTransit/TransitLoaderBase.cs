/*
 * Base for loaders that turn a GTFS file into items on a BackgroundWorker. ProcessFile replaces
 * Items and starts the worker. The worker feeds each parsed line to the subclass's ProcessItem,
 * which fills Items and may raise ItemLoaded. When the run ends, DoneProcessing reports the count
 * and whether the run was cut short. StopProcessing asks the worker to stop after the line in
 * progress.
 */
using System.Collections.Generic;
using System.ComponentModel;

using BingVis.SilverlightClient.Common;

namespace BingVis.SilverlightClient.GoogleTransit
{
    /// <summary>
    /// Base class for a google transit data loader
    /// </summary>
    public abstract class TransitLoaderBase<T> : ILoader<T>
    {
        protected IGTFSFile _originalFile;
        protected CSVParser _parser;
        private BackgroundWorker _loaderWorker;

        public event ItemLoadedEvent<T> ItemLoaded;
        public event DoneProcessingEvent DoneProcessing;

        /// <summary>
        /// Runs on the worker's thread, not on the thread that called ProcessFile, once per line
        /// the parser yields.
        /// </summary>
        public abstract void ProcessItem(ICSVLine line);

        public List<T> Items { get; protected set; }
        public bool Processing { get; protected set; }

        /// <summary>
        /// Create a transit loader around an existing GTFS File
        /// </summary>
        /// <param name="file">The GTFS File which contains the data</param>
        public TransitLoaderBase(IGTFSFile file)
        {
            _originalFile = file;
            _parser = new CSVParser(_originalFile);

            _loaderWorker = new BackgroundWorker();
            _loaderWorker.WorkerReportsProgress = false;
            // Cancellation must be enabled, or the CancelAsync in StopProcessing throws
            // InvalidOperationException.
            _loaderWorker.WorkerSupportsCancellation = true;

            _loaderWorker.DoWork += new DoWorkEventHandler(_loaderWorker_DoWork);
            _loaderWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_loaderWorker_RunWorkerCompleted);
            
            Items = new List<T>();
            Processing = false;
        }

        void _loaderWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            var num = 0;

            // Result is read only on a normal finish, since reading it after an error or
            // cancellation throws.
            if (!e.Cancelled && e.Error == null)
                num = (int)e.Result;

            // A cancelled run is reported as hadError with a count of 0, and the result object is
            // always null.
            OnDoneProcessing(num, e.Cancelled || e.Error != null, null);
        }

        public void StopProcessing()
        {
            _loaderWorker.CancelAsync();
        }

        void _loaderWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            var worker = (sender as BackgroundWorker);

            e.Cancel = false;
            var numProcessed = 0;

            // Cancellation is checked only after a line has been processed, so a stop request
            // always lets the current line finish.
            foreach (var thisLine in _parser.GetLines(_originalFile))
            {
                ProcessItem(thisLine);
                numProcessed++;

                if (worker.CancellationPending)
                {
                    e.Cancel = true;
                    break;
                }
            }

            e.Result = numProcessed;
        }

        /// <summary>
        /// Perform the processing of the loaded file and add items to the items collection
        /// </summary>
        virtual public void ProcessFile()
        {
            // Items gets a new list, so a list taken before this call keeps the earlier run's
            // items. Calling this while a run is still busy makes RunWorkerAsync throw.
            Processing = true;
            Items = new List<T>();
            _loaderWorker.RunWorkerAsync();
        }

        private void OnDoneProcessing(int numProcessed, bool hadError, object result)
        {
            Processing = false;

            if (DoneProcessing != null)
                DoneProcessing(this, new DoneProcessingEventArgs(numProcessed, hadError, result));
        }

        /// <summary>
        /// Raised on the caller's thread, which is the worker thread when called from ProcessItem.
        /// </summary>
        protected void OnItemLoaded(T item)
        {
            if (ItemLoaded != null)
                ItemLoaded(this, new LoadedEventArgs<T>(item));
        }
    }
}
