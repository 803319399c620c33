using System;
using System.Globalization;
using System.IO;
using System.Threading;
using BingVis.Common;
using Xunit;

namespace BingVis.GoogleTransit.Tests
{
    /// <summary>
    /// Writes the feed files each test makes, and runs a loader to its end.
    /// </summary>
    static class TestData
    {
        public static string NewFolder()
        {
            var dir = Path.Combine(Path.GetTempPath(), "bingvis-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static string Write(string dir, string name, params string[] lines)
        {
            var path = Path.Combine(dir, name);
            File.WriteAllLines(path, lines);
            return path;
        }

        /// <summary>
        /// A GTFSFile over a file on disk, as the compressor and a user's file are read.
        /// </summary>
        public static GTFSFile FileOf(string name, params string[] lines)
        {
            return new GTFSFile(Write(NewFolder(), name, lines));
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
