/*
 * Exercises the client's stream-based library: the CSV parser, the loaders for stops, fare taps,
 * stop times and trips, the fare compressor, and the name and color lookups. Files are built in
 * memory by StreamData.FileOf and run to completion with StreamData.Run. The compressor test
 * writes fares to a stream and checks the quarter-hour sums. It then feeds the same bytes to
 * CompressedFareTapLoader, so writing and reading the compressed format are checked against each
 * other.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using BingVis.SilverlightClient.Common;
using BingVis.SilverlightClient.GoogleTransit;
using Xunit;

namespace BingVis.SilverlightClient.Tests
{
    public class LibraryTests
    {
        const string StopsHeader = "stop_id,stop_code,stop_name,stop_desc,stop_lat,stop_lon,zone_id,location_type,parent_station";
        const string FareHeader = "Time,Station,Card Type,Line,Amount";
        /// <summary>
        /// Three Park Street taps, one of them under a second spelling, and one Harvard tap, all
        /// between 8:05 and 8:20.
        /// </summary>
        static readonly string[] FareRows = {
            "\"8/12/2009 8:05:00 AM\",\"Park Street\",\"CharlieCard\",\"Red\",\"1.70\"",
            "\"8/12/2009 8:10:00 AM\",\"park st.\",\"CharlieCard\",\"Green\",\"2.00\"",
            "\"8/12/2009 8:14:00 AM\",\"Harvard\",\"CharlieCard\",\"Red\",\"1.70\"",
            "\"8/12/2009 8:20:00 AM\",\"Park Street\",\"CharlieTicket\",\"Red\",\"1.70\"" };

        [Fact]
        public void LinesAreReadByHeaderByPositionWithQuotedCommasAndEmptyFields()
        {
            // The header's space before stop_code is trimmed, so the key is found without it.
            var parser = new CSVParser("stop_id, stop_code,stop_name,stop_desc", true);

            // The quoted field holds a comma, and the last field is an empty pair of quotes.
            var line = parser.ParseLine("70068,,\"Harvard Sq, Cambridge\",\"\"");

            Assert.Equal("70068", line["stop_id"]);
            Assert.Equal("", line["stop_code"]);
            // A comma inside quotes is stored as an underscore, which FareStopLookup turns back
            // into a comma.
            Assert.Equal("Harvard Sq_ Cambridge", line[2]);
            Assert.Equal("harvard sq, cambridge", FareStopLookup.GetStopName(line["stop_name"]));
            Assert.Equal(new[] { "70068", "", "Harvard Sq_ Cambridge", "" }, line.Values);
            // A column name that is not in the header gives an empty string rather than an error.
            Assert.Equal("", line["zone_id"]);
            Assert.Equal(new[] { "70068", "", "Harvard", "x" }, parser.ParseLine("\"70068\",,Harvard,\"x\"").Values);

            // A row with the wrong number of values throws.
            var ex = Assert.Throws<ArgumentException>(() => parser.ParseLine("70068,Harvard"));
            Assert.Contains("Improper number of values for row", ex.Message);
            // With no header the parser still splits on commas and keeps the trailing empty field,
            // giving three values.
            Assert.Equal(new[] { "park st.", "a|1", "" }, new CSVParser("", false).ParseLine("park st.,a|1,").Values);
        }

        [Fact]
        public void StopsFaresStopTimesAndTripsLoadFromStreams()
        {
            // Both stops carry location_type 1 and are still loaded.
            var stops = new TransitStopLoader(StreamData.FileOf("stops.txt", StopsHeader,
                "70075,,Park Street Station,,42.35639,-71.0624,,1,",
                "70068,,Harvard Square Station,Red Line,42.373362,-71.118956,,1,"));
            StreamData.Run(stops);

            Assert.Equal(new[] { "Park Street Station", "Harvard Square Station" }, stops.Items.Select(s => s.Name));
            Assert.Equal("Red Line", stops.Items[1].Description);
            Assert.Equal(42.35639, stops.Items[0].Latitude);
            StreamData.WithCommaDecimals(() =>
            {
                var local = new TransitStopLoader(StreamData.FileOf("stops.txt", StopsHeader, "70075,,Park Street Station,,42.35639,-71.0624,,1,"));
                StreamData.Run(local);
                Assert.Equal(-71.0624, local.Items.Single().Longitude);
            });

            // The plain fare loader keeps each station name exactly as written.
            var fares = new FareTapLoader(StreamData.FileOf("fares.txt", new[] { FareHeader }.Concat(FareRows).ToArray()));
            StreamData.Run(fares);
            Assert.Equal(new[] { "Park Street", "park st.", "Harvard", "Park Street" }, fares.Items.Select(t => t.StopName));
            Assert.Equal(new DateTime(2009, 8, 12, 8, 5, 0), fares.Items[0].Time);
            Assert.Equal("CharlieTicket", fares.Items[3].CardType);

            // Only taps whose station matches "Park Street Station" are kept, across both
            // spellings: three of the four.
            var park = new SelectiveFareTapLoader(StreamData.FileOf("fares.txt", new[] { FareHeader }.Concat(FareRows).ToArray()), "Park Street Station");
            StreamData.Run(park);
            Assert.Equal(new[] { 1.70m, 2.00m, 1.70m }, park.Items.Select(t => t.Amount));

            // The 99999 row matches no loaded stop and is dropped, and 24:30 wraps to a time of
            // day of 0:30.
            var stopTimes = new TransitStopTimeLoader(StreamData.FileOf("stop_times.txt",
                "trip_id,arrival_time,departure_time,stop_id,stop_sequence,stop_headsign",
                "T1,08:00:00,08:01:00,70075,1,",
                "T1,08:05:00,08:05:00,99999,2,",
                "T1,24:30:00,24:31:00,70068,3,Alewife"), stops.Items);
            StreamData.Run(stopTimes);
            Assert.Equal(new[] { "Park Street Station", "Harvard Square Station" }, stopTimes.Items.Select(st => st.Stop.Name));
            Assert.Equal(new TimeSpan(0, 30, 0), stopTimes.Items[1].Arrival.TimeOfDay);

            var trips = new TransitTripLoader(StreamData.FileOf("trips.txt",
                "route_id,service_id,trip_id,trip_headsign,direction_id,block_id,shape_id",
                "Red,Weekday,T1,Alewife,1,,",
                "Red,Weekday,T2,Braintree,0,,"), stopTimes.Items);
            StreamData.Run(trips);
            Assert.Equal(new[] { true, false }, trips.Items.Select(t => t.DirectionId));
            // T1 keeps sequences 1 and 3 because its second stop time was dropped.
            Assert.Equal(new[] { 1, 3 }, trips.Items[0].StopTimes.Select(st => st.Sequence));
            Assert.Empty(trips.Items[1].StopTimes);
        }

        [Fact]
        public void AFareStreamIsCompressedToQuarterHourSumsAndLoadsBack()
        {
            // Amounts keep their decimal point where the culture writes a comma, and a stop name
            // holding a quoted comma comes back as one name.
            StreamData.WithCommaDecimals(() =>
            {
                var output = new MemoryStream();
                Stream written = null;
                var counts = new List<int>();
                var finished = new ManualResetEventSlim();
                var reported = new ManualResetEventSlim();
                // The handler locks because progress may arrive on another thread, and reported
                // confirms that at least one report landed.
                CompressorProgressChangedEvent progress = (s, e) => { lock (counts) counts.Add(e.Count); reported.Set(); };
                // The compressor's event is static, so the handler is removed in finally to keep
                // it out of later tests.
                FareFileCompressor.CompressorProgressChanged += progress;
                try
                {
                    FareFileCompressor.CompressFareFile(StreamData.StreamOf(new[] { FareHeader }.Concat(FareRows).Concat(new[] {
                        "\"8/12/2009 8:31:00 AM\",\"Harvard Sq, Cambridge\",\"CharlieCard\",\"Red\",\"1.70\"" }).ToArray()), output,
                        s => { written = s; finished.Set(); });

                    Assert.True(finished.Wait(TimeSpan.FromSeconds(30)));
                    Assert.True(reported.Wait(TimeSpan.FromSeconds(30)));
                }
                finally
                {
                    FareFileCompressor.CompressorProgressChanged -= progress;
                }

                Assert.Same(output, written);
                // There are five data rows, so the highest progress count is 5.
                lock (counts) Assert.Equal(5, counts.Max());
                var eight = new DateTime(2009, 8, 12, 8, 0, 0);
                var text = Encoding.UTF8.GetString(output.ToArray()).Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
                // Park Street's 8:05 and 8:10 taps sum to 3.70 in the 8:00 quarter, and its 8:20
                // tap stands alone at 8:15. The 8:31 tap falls in the 8:30 quarter under its
                // normalized name with the underscore.
                Assert.Equal(new[] {
                    string.Format("park st.,{0:g}|3.70,{1:g}|1.70", eight, eight.AddMinutes(15)),
                    string.Format("harvard,{0:g}|1.70", eight),
                    string.Format("harvard sq_ cambridge,{0:g}|1.70", eight.AddMinutes(30)) }, text);

                // Each time|amount pair on a line becomes its own tap, so the first line yields
                // two taps.
                var loader = new CompressedFareTapLoader(new GTFSFile("faresCompressed.txt", "faresCompressed.txt", new MemoryStream(output.ToArray())));
                StreamData.Run(loader);
                Assert.Equal(new[] { "park st.", "park st.", "harvard", "harvard sq_ cambridge" }, loader.Items.Select(t => t.StopName));
                Assert.Equal(new[] { 3.70m, 1.70m, 1.70m, 1.70m }, loader.Items.Select(t => t.Amount));
                Assert.Equal(new[] { eight, eight.AddMinutes(15), eight, eight.AddMinutes(30) }, loader.Items.Select(t => t.Time));
            });
        }

        [Fact]
        public void AStreamThatCannotBeReadOrWrittenIsRefused()
        {
            // Disposing the stream leaves it unreadable. Below, a MemoryStream built with writable
            // set to false is the output that cannot be written.
            var closed = new MemoryStream();
            closed.Dispose();

            Assert.Throws<ArgumentException>(() => FareFileCompressor.CompressFareFile(closed, new MemoryStream(), null));
            Assert.Throws<ArgumentException>(() => FareFileCompressor.CompressFareFile(new MemoryStream(), new MemoryStream(new byte[8], false), null));
        }

        [Fact]
        public void RoutesColorsAndFareStopsAreFound()
        {
            // Color matching ignores case, surrounding spaces and a leading '#', and an unknown
            // color gives an empty string.
            Assert.Equal("green", StopColorLookup.GetRouteFromColor("#427b1d"));
            Assert.Equal("red", StopColorLookup.GetRouteFromColor(" E12D27 "));
            Assert.Equal("orange", StopColorLookup.GetRouteFromColor("#E87200"));
            Assert.Equal("blue", StopColorLookup.GetRouteFromColor("2F5DA6"));
            Assert.Equal("", StopColorLookup.GetRouteFromColor("#000000"));
            // Stop color keys are lowercase, so "Airport" finds none.
            Assert.Equal(new[] { "#2F5DA6" }, StopColorLookup.GetStopColors("airport"));
            Assert.Empty(StopColorLookup.GetStopColors("Airport"));

            Assert.Equal("park st.", FareStopLookup.GetStopName("\"Park Street\""));
            Assert.True(FareStopLookup.CompareStopNames("PARK STREET", "park st."));
            Assert.True(StopsWithFares.IsFareStop("Kendall/MIT Station"));
            Assert.False(StopsWithFares.IsFareStop("Eliot"));
        }
    }
}
