/*
 * Builds stop-time items from GTFS stop_times lines, linking each one to a stop from the list
 * given at construction. For each line, both times are parsed, the stop is matched by stop_id, and
 * the built item is added to Items and announced through OnItemLoaded.
 */
using System.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using BingVis.SilverlightClient.Common;

namespace BingVis.SilverlightClient.GoogleTransit
{
    public class TransitStopTimeLoader : TransitLoaderBase<ITransitStopTime>, ITransitStopTimeLoader
    {
        public IEnumerable<ITransitStop> Stops { get; private set; }

        public TransitStopTimeLoader(IGTFSFile file, IEnumerable<ITransitStop> stops)
            : base(file)
        {
            Stops = stops;
        }

        public override void ProcessItem(ICSVLine line)
        {
            DateTime arrival, departure;
            // Times the standard parser rejects, such as hours of 24 or more, fall back to
            // ParseArrivalDepartureTime.
            if (!DateTime.TryParse(line["arrival_time"], out arrival))
            {
                arrival = ParseArrivalDepartureTime(line["arrival_time"]);
            }

            if (!DateTime.TryParse(line["departure_time"], out departure))
            {
                departure = ParseArrivalDepartureTime(line["departure_time"]);
            }

            // This is a linear search for every line; a line whose stop_id matches no known stop
            // is skipped without adding an item.
            ITransitStop stop = Stops.FirstOrDefault(s => s.Id == line["stop_id"]);
            if (stop == null) return;
            TransitStopTime st = TransitStopTime.FromStop(stop);
            st.TripId = line["trip_id"];
            st.Arrival = arrival;
            st.Departure = departure;
            // Unlike the times, the sequence has no fallback: int.Parse throws on a missing or
            // non-numeric value.
            st.Sequence = int.Parse(line["stop_sequence"]);
            st.HeadSign = line["stop_headsign"];
            Items.Add(st);

            OnItemLoaded(st);
        }

        DateTime ParseArrivalDepartureTime(string time)
        {
            try
            {
                // Expects "hh:mm:ss", with surrounding spaces or quotes trimmed; an hour of 24 or
                // more runs into the next day, so "25:10:00" becomes 01:10 tomorrow.
                var timeParts = time.Trim(" \"".ToCharArray()).Split(":".ToCharArray());
                return new DateTime(
                    DateTime.Now.Year,
                    DateTime.Now.Month,
                    DateTime.Now.Day,
                    int.Parse(timeParts[0]) % 24,
                    int.Parse(timeParts[1]),
                    int.Parse(timeParts[2])).AddDays(int.Parse(timeParts[0]) / 24);
            }
            catch
            {
                // Any malformed time yields default(DateTime) rather than failing the whole line.
                return new DateTime();
            }
        }
    }
}
