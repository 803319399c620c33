using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using BingVis.SilverlightClient.Common;
using BingVis.SilverlightClient.GoogleTransit;
using Xunit;

namespace BingVis.SilverlightClient.Tests
{
    /// <summary>
    /// Makes stream-backed feed files, as this stack gets every file, and runs a loader to its end.
    /// </summary>
    static class StreamData
    {
        public static MemoryStream StreamOf(params string[] lines)
        {
            return new MemoryStream(Encoding.UTF8.GetBytes(string.Join("\n", lines) + "\n"));
        }

        public static GTFSFile FileOf(string name, params string[] lines)
        {
            return new GTFSFile("ClientLoaded/" + name, name, StreamOf(lines));
        }

        /// <summary>
        /// Runs the action in a culture that writes decimals with a comma, as many machines do.
        /// </summary>
        public static void WithCommaDecimals(Action action)
        {
            var culture = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            culture.NumberFormat.NumberDecimalSeparator = ",";
            culture.NumberFormat.NumberGroupSeparator = ".";
            var before = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = culture;
            try { action(); }
            finally { CultureInfo.CurrentCulture = before; }
        }

        public static DoneProcessingEventArgs Run<T>(ILoader<T> loader)
        {
            DoneProcessingEventArgs done = null;
            var finished = new ManualResetEventSlim();
            loader.DoneProcessing += (s, e) => { done = e; finished.Set(); };
            loader.ProcessFile();
            Assert.True(finished.Wait(TimeSpan.FromSeconds(30)), "the loader did not finish");
            return done;
        }
    }
}
