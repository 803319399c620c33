/*
 * Exercises the feed loaders that read transit CSV files from disk: stops, stop times, trips and
 * routes. Each test builds a file with TestData.FileOf, runs a loader through TestData.Run, which
 * blocks until DoneProcessing fires, and then checks Items. Later loaders take earlier results as
 * input, so stop times are tied to stop objects, trips to stop times by trip id, and routes to
 * trips. Each of these links is checked by reference, not by equal values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BingVis.Common;
using Xunit;

namespace BingVis.GoogleTransit.Tests
{
    public class LoaderTests
    {
        /// <summary>
        /// The column names, in the order in which the stop rows below give their values.
        /// </summary>
        const string StopsHeader = "stop_id,stop_code,stop_name,stop_desc,stop_lat,stop_lon,zone_id,location_type,parent_station";

        [Fact]
        public void StopsLoadFromTheFileDroppingRowsWithABadLatitude()
        {
            // The middle row's latitude "north" does not parse as a number.
            var loader = new TransitStopLoader(TestData.FileOf("stops.txt", StopsHeader,
                "70061,,Alewife Station,,42.395428,-71.142483,,,",
                "70062,,Nowhere,,north,-71.1,,,",
                "70068,,Harvard Square Station,,42.373362,-71.118956,,,"));
            var announced = new List<string>();
            loader.ItemLoaded += (s, e) => announced.Add(e.Item.Name);

            var done = TestData.Run(loader);

            Assert.False(done.HadErrors);
            // All three rows count as processed and no error is reported, though the bad row
            // yields no item.
            Assert.Equal(3, done.NumProcessed);
            Assert.Equal(new[] { "Alewife Station", "Harvard Square Station" }, loader.Items.Select(s => s.Name));
            // ItemLoaded fires once for each kept item, in file order.
            Assert.Equal(announced, loader.Items.Select(s => s.Name));
            Assert.Equal(42.395428, loader.Items[0].Latitude);
            // Processing is already false by the time DoneProcessing has fired.
            Assert.False(loader.Processing);

            // Under a culture whose decimal separator is a comma, "-71.142483" must still read as
            // the same negative number, so parsing cannot follow the current culture.
            TestData.WithCommaDecimals(() =>
            {
                var local = new TransitStopLoader(TestData.FileOf("stops.txt", StopsHeader, "70061,,Alewife Station,,42.395428,-71.142483,,,"));
                TestData.Run(local);
                Assert.Equal(-71.142483, local.Items.Single().Longitude);
            });
        }

        [Fact]
        public void OnlyAFileNamedStopsIsAccepted()
        {
            // Any other file name is refused at construction, while the next line shows that
            // folder, letter case and extension do not matter.
            Assert.Throws<ArgumentException>(() => new TransitStopLoader(TestData.FileOf("routes.txt", StopsHeader)));
            new TransitStopLoader(new GTFSFile("feed/STOPS.csv", new[] { StopsHeader }));
        }

        [Fact]
        public void StopProcessingEndsTheRunAfterTheLineInHand()
        {
            var loader = new TransitStopLoader(new GTFSFile("stops.txt", new[] { StopsHeader,
                "1,,A,,42.1,-71.1,,,", "2,,B,,42.2,-71.2,,,", "3,,C,,42.3,-71.3,,," }));
            // Stopping from inside ItemLoaded lets the line in hand finish, so exactly one item is
            // kept.
            loader.ItemLoaded += (s, e) => loader.StopProcessing();

            var done = TestData.Run(loader);

            // A stopped run reports errors and a processed count of zero, not the one line it
            // handled.
            Assert.True(done.HadErrors);
            Assert.Equal(0, done.NumProcessed);
            Assert.Single(loader.Items);
        }

        [Fact]
        public void StopTimesAreLinkedToTheirStops()
        {
            var alewife = new TransitStop { Id = "70061", Name = "Alewife Station" };
            // Only the first and third rows name a known stop; stop 99999 has no match and is left
            // out.
            var loader = new TransitStopTimeLoader(new GTFSFile("stop_times.txt", new[] {
                "trip_id,arrival_time,departure_time,stop_id,stop_sequence,stop_headsign",
                "T1,08:00:00,08:01:00,70061,1,Alewife",
                "T1,08:05:00,08:05:00,99999,2,",
                "T2,25:10:00,25:11:00,70061,3," }), new ITransitStop[] { alewife });

            TestData.Run(loader);

            Assert.Equal(2, loader.Items.Count);
            Assert.All(loader.Items, st => Assert.Same(alewife, st.Stop));
            Assert.Equal(new TimeSpan(8, 0, 0), loader.Items[0].Arrival.TimeOfDay);
            Assert.Equal("Alewife", loader.Items[0].HeadSign);
            // Hours of 24 or more wrap past midnight: 25:10:00 gives a time of day of 1:10.
            Assert.Equal(new TimeSpan(1, 10, 0), loader.Items[1].Arrival.TimeOfDay);
            Assert.Equal(new TimeSpan(1, 11, 0), loader.Items[1].Departure.TimeOfDay);
            Assert.Equal(3, loader.Items[1].Sequence);
        }

        [Fact]
        public void TripsGetTheirStopTimesAndRoutesTheirTrips()
        {
            // T1's two stop times go to the first trip and T3's one to the third, while T2 gets
            // none.
            var stopTimes = new List<ITransitStopTime> {
                new TransitStopTime { TripId = "T1", Sequence = 1 },
                new TransitStopTime { TripId = "T1", Sequence = 2 },
                new TransitStopTime { TripId = "T3", Sequence = 1 } };
            // Direction "1" and "true" both read as true, and "0" reads as false.
            var trips = new TransitTripLoader(TestData.FileOf("trips.txt",
                "route_id,service_id,trip_id,trip_headsign,direction_id,block_id,shape_id",
                "Red,Weekday,T1,Alewife,1,B1,S1",
                "Red,Weekday,T2,Braintree,0,B1,S2",
                "Blue,Weekday,T3,Wonderland,true,B3,S3"), stopTimes);
            TestData.Run(trips);

            Assert.Equal(new[] { "T1", "T2", "T3" }, trips.Items.Select(t => t.Id));
            Assert.Equal(new[] { true, false, true }, trips.Items.Select(t => t.DirectionId));
            Assert.Equal(new[] { 1, 2 }, trips.Items[0].StopTimes.Select(st => st.Sequence));
            Assert.Empty(trips.Items[1].StopTimes);
            Assert.Equal("Alewife", trips.Items[0].Headsign);

            // The second route's type "subway" is not a number and reads as 0.
            var routes = new TransitRouteLoader(TestData.FileOf("routes.txt",
                "route_id,agency_id,route_short_name,route_long_name,route_desc,route_type,route_url,route_color",
                "Red,1,,Red Line,,1,,E12D27",
                "Blue,1,,Blue Line,,subway,,2F5DA6"), trips.Items);
            TestData.Run(routes);

            var red = routes.Items[0];
            Assert.Equal("Red Line", red.LongName);
            Assert.Equal(1, red.Type);
            Assert.Equal(0, routes.Items[1].Type);
            // Routes gather trips by route_id, and each trip gets its route set back, which is
            // checked by reference.
            Assert.Equal(new[] { "T1", "T2" }, red.Trips.Select(t => t.Id));
            Assert.Same(red, trips.Items[0].Route);
            Assert.Same(routes.Items[1], trips.Items[2].Route);
        }
    }
}
