using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Xunit;

// Tests read standard input, write standard output and compress with the one static compressor.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BingVis.SilverlightClient.Tests
{
    /// <summary>
    /// Runs test code on the stand-in's UI thread, where the view models live.
    /// </summary>
    static class Ui
    {
        public static T Run<T>(Func<T> func)
        {
            var result = new TaskCompletionSource<T>();
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                try { result.SetResult(func()); }
                catch (Exception e) { result.SetException(e); }
            });
            Assert.True(result.Task.Wait(TimeSpan.FromSeconds(30)), "the UI thread did not answer");
            return result.Task.Result;
        }

        public static void Run(Action action)
        {
            Run(() => { action(); return 0; });
        }

        public static void Eventually(Func<bool> condition)
        {
            var until = DateTime.Now.AddSeconds(30);
            while (!Run(condition))
            {
                Assert.True(DateTime.Now < until, "the UI never got there");
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// A shell as MainPage makes it, once the packaged stops and fares are in.
        /// </summary>
        public static MainShellViewModel StartedShell()
        {
            var packagedStops = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "TestFiles", "stops.txt")).Length - 1;
            var shell = Run(() => new MainShellViewModel());
            Eventually(() => shell.FaresList.LoadedCompressedFares && shell.StopsList.Stops.Count == packagedStops);
            return shell;
        }
    }
}
