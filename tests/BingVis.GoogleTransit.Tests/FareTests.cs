/*
 * xUnit tests of fare data. FareTapLoader reads every usable tap of a raw fare file, and
 * SelectiveFareTapLoader keeps one stop's taps. FareFileCompressor sums taps per normalised stop
 * and quarter hour into a file that CompressedFareTapLoader reads back.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace BingVis.GoogleTransit.Tests
{
    public class FareTests
    {
        const string Header = "Time,Station,Card Type,Line,Amount";

        [Fact]
        public void FareTapsLoadAndOneStopsTapsAreSelected()
        {
            // The "not a time" row is expected to be dropped, and the "free" amount to load as 0.
            var lines = new[] { Header,
                "\"8/12/2009 8:05:00 AM\",\"Park Street\",\"CharlieCard\",\"Red\",\"1.70\"",
                "\"not a time\",\"Park Street\",\"CharlieCard\",\"Red\",\"1.70\"",
                "\"8/12/2009 8:10:00 AM\",\"Harvard\",\"CharlieTicket\",\"Red\",\"free\"",
                "\"8/12/2009 9:00:00 AM\",\"park st.\",\"CharlieCard\",\"Green\",\"2.00\"" };

            var all = new FareTapLoader(TestData.FileOf("fares.txt", lines));
            TestData.Run(all);

            // Rows with a readable time are kept in file order.
            Assert.Equal(new[] { "Park Street", "Harvard", "park st." }, all.Items.Select(t => t.StopName));
            Assert.Equal(new[] { 1.70m, 0m, 2.00m }, all.Items.Select(t => t.Amount));
            Assert.Equal(new DateTime(2009, 8, 12, 8, 5, 0), all.Items[0].Time);
            Assert.Equal("CharlieTicket", all.Items[1].CardType);
            // Both "Park Street" and "park st." standardise to "park st.", which is what lets them
            // be grouped and selected together.
            Assert.Equal("park st.", all.Items[0].StandardizedStopName);

            // "Park Street Station" is expected to select the "Park Street" and "park st." rows,
            // 1.70 and 2.00, and not Harvard.
            var park = new SelectiveFareTapLoader(TestData.FileOf("fares.txt", lines), "Park Street Station");
            TestData.Run(park);

            Assert.Equal(new[] { 1.70m, 2.00m }, park.Items.Select(t => t.Amount));
        }

        [Fact]
        public void AFareFileIsCompressedToQuarterHourSumsAndLoadsBack()
        {
            // Amounts keep their decimal point where the culture writes a comma, and a stop name
            // holding a quoted comma comes back as one name.
            TestData.WithCommaDecimals(() =>
            {
                var dir = TestData.NewFolder();
                var fares = TestData.Write(dir, "fares.txt", Header,
                    "\"8/12/2009 8:05:00 AM\",\"Park Street\",\"CharlieCard\",\"Red\",\"1.70\"",
                    "\"8/12/2009 8:10:00 AM\",\"park st.\",\"CharlieCard\",\"Green\",\"2.00\"",
                    "\"8/12/2009 8:20:00 AM\",\"Park Street\",\"CharlieCard\",\"Red\",\"1.70\"",
                    "\"8/12/2009 8:14:00 AM\",\"Harvard\",\"CharlieCard\",\"Red\",\"1.70\"",
                    "\"8/12/2009 8:31:00 AM\",\"Harvard Sq, Cambridge\",\"CharlieCard\",\"Red\",\"1.70\"");
                var compressed = Path.Combine(dir, "faresCompressed.txt");
                string written = null;
                var finished = new ManualResetEventSlim();

                // The callback receives the written path when compression finishes, which is why
                // the test waits on the event instead of reading the file at once.
                FareFileCompressor.CompressFareFile(fares, compressed, path => { written = path; finished.Set(); });

                // The wait is bounded so a callback that never comes fails the test instead of
                // hanging it.
                Assert.True(finished.Wait(TimeSpan.FromSeconds(30)));
                Assert.Equal(compressed, written);
                var eight = new DateTime(2009, 8, 12, 8, 0, 0);
                // Worked example: Park Street 8:05 (1.70) and park st. 8:10 (2.00) fall in the
                // 8:00 quarter, giving 3.70, and 8:20 falls in 8:15, giving 1.70. Harvard 8:14
                // goes to 8:00. The 8:31 tap goes to 8:30, and its quoted comma comes back as "_".
                // Times use the culture's "g" format, and amounts keep a point.
                Assert.Equal(new[] {
                    string.Format("park st.,{0:g}|3.70,{1:g}|1.70", eight, eight.AddMinutes(15)),
                    string.Format("harvard,{0:g}|1.70", eight),
                    string.Format("harvard sq_ cambridge,{0:g}|1.70", eight.AddMinutes(30)) }, File.ReadAllLines(compressed));

                var loader = new CompressedFareTapLoader(new GTFSFile(compressed));
                TestData.Run(loader);

                // Each time|amount pair of a line becomes one tap carrying that line's stop name,
                // underscore included.
                Assert.Equal(new[] { "park st.", "park st.", "harvard", "harvard sq_ cambridge" }, loader.Items.Select(t => t.StopName));
                Assert.Equal(new[] { 3.70m, 1.70m, 1.70m, 1.70m }, loader.Items.Select(t => t.Amount));
                Assert.Equal(new[] { eight, eight.AddMinutes(15), eight, eight.AddMinutes(30) }, loader.Items.Select(t => t.Time));
            });
        }

        [Fact]
        public void CompressingAMissingFileThrows()
        {
            var dir = TestData.NewFolder();
            // A missing input throws at the call itself, so the null callback is never reached.
            Assert.Throws<ArgumentException>(() =>
                FareFileCompressor.CompressFareFile(Path.Combine(dir, "none.txt"), Path.Combine(dir, "out.txt"), null));
        }
    }
}
