using System;
using System.Collections.Generic;
using System.Linq;

using BingVis.Common;

namespace BingVis.GoogleTransit
{
    public class TransitStopTimeLoader : TransitLoaderBase<ITransitStopTime>, ITransitStopTimeLoader
    {
        public IEnumerable<ITransitStop> Stops { get; private set; }

        /// <summary>
        /// Create a transit stop time loader around an existing GTFSFile
        /// </summary>
        /// <param name="file">The original GTFS File from which to load the stop times</param>
        public TransitStopTimeLoader(IGTFSFile file, IEnumerable<ITransitStop> stops) : base(file) { Stops = stops; }

        public override void ProcessItem(ICSVLine line)
        {
            DateTime arrival = new DateTime();
            DateTime departure = new DateTime();

            // Get arrival time
            if (!DateTime.TryParse(line["arrival_time"], out arrival))
                arrival = ParseArrivalDepartureTime(line["arrival_time"]);

            // Get departure time
            if (!DateTime.TryParse(line["departure_time"], out departure))
                departure = ParseArrivalDepartureTime(line["departure_time"]);

            // The stop is found by a linear search of Stops for every line. Lines whose stop_id
            // has no matching stop are skipped.
            var tStop = Stops.FirstOrDefault(s => s.Id == line["stop_id"]);

            if (tStop == null)
                return;

            TransitStopTime result = TransitStopTime.FromStop(tStop);

            result.TripId = line["trip_id"];
            result.Arrival = arrival;
            result.Departure = departure;
            // Throws when stop_sequence is missing or not numeric.
            result.Sequence = Int32.Parse(line["stop_sequence"]);
            result.HeadSign = line["stop_headsign"];

            Items.Add(result);
            OnItemLoaded(result);
        }

        private DateTime ParseArrivalDepartureTime(string time)
        {
            try
            {
                var split = time.Trim(@" """.ToCharArray()).Split(@":".ToCharArray());
                // Uses today's date; an hour of 24 or more runs into the next day, so "25:10:00"
                // becomes 01:10 tomorrow.
                return new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, int.Parse(split[0]) % 24, int.Parse(split[1]), int.Parse(split[2])).AddDays(int.Parse(split[0]) / 24);
            }
            catch
            {
                // Anything that cannot be parsed becomes DateTime.MinValue, not an error.
                return new DateTime();
            }
        }
    }
}
