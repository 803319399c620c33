// Stand-in for Silverlight's Deployment.Current.Dispatcher: one UI thread that runs the queued
// actions in order. A SynchronizationContext on that thread posts to the same queue, so a
// BackgroundWorker started there reports progress and completes on it, in order, as on
// Silverlight's UI thread.
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Windows.Threading;

namespace System.Windows
{
    public class Deployment
    {
        private static readonly Deployment current = new Deployment();

        private Deployment()
        {
            Dispatcher = new Dispatcher();
        }

        public static Deployment Current
        {
            get { return current; }
        }

        public Dispatcher Dispatcher { get; private set; }
    }
}

namespace System.Windows.Threading
{
    public class Dispatcher
    {
        private readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();

        internal Dispatcher()
        {
            var thread = new Thread(Run) { IsBackground = true, Name = "UI thread" };
            thread.Start();
        }

        public void BeginInvoke(Action a)
        {
            queue.Add(a);
        }

        private void Run()
        {
            SynchronizationContext.SetSynchronizationContext(new DispatcherSynchronizationContext(this));
            foreach (var action in queue.GetConsumingEnumerable())
            {
                // As on Silverlight, an exception that nothing handles is reported and the UI
                // thread goes on.
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("Unhandled exception on the UI thread: " + e);
                }
            }
        }

        private class DispatcherSynchronizationContext : SynchronizationContext
        {
            private readonly Dispatcher dispatcher;

            public DispatcherSynchronizationContext(Dispatcher dispatcher)
            {
                this.dispatcher = dispatcher;
            }

            public override void Post(SendOrPostCallback d, object state)
            {
                dispatcher.BeginInvoke(() => d(state));
            }
        }
    }
}
