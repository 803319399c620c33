/*
 * Turns each row of a trips file into a TransitTrip and links it to the stop times whose TripId
 * equals the row's trip_id. The base class takes the file and supplies the Items list and
 * OnItemLoaded. ProcessItem overrides a base member to handle one line, adding the built trip to
 * Items and then calling OnItemLoaded. The one-argument constructor supplies an empty list, so
 * trips loaded that way have no stop times.
 */
namespace BingVis.GoogleTransit {
    using System.Collections.Generic;
    using System.Linq;

    using BingVis.Common;

    public class TransitTripLoader : TransitLoaderBase<ITransitTrip>, ITransitTripLoader
    {
        private IEnumerable<ITransitStopTime> _stopTimes;

        public TransitTripLoader(IGTFSFile file) : this(file, new List<ITransitStopTime>()) { }

        /// <summary>
        /// The stop-time sequence is kept as given and shared by every trip this loader creates.
        /// </summary>
        public TransitTripLoader(IGTFSFile file, IEnumerable<ITransitStopTime> stopTimes)
            : base(file)
        {
            this._stopTimes = stopTimes;
        }

        public override void ProcessItem(ICSVLine line)
        {
            bool direction;
            // direction_id is read as "true"/"false" text or as the GTFS "0"/"1" form; any other
            // value, including a missing column read as "", leaves DirectionId false.
            if (!bool.TryParse(line["direction_id"], out direction))
            {
                direction = line["direction_id"] == "1";
            }
           
            // The Where query is deferred, so it scans the whole stop-time sequence every time a
            // trip's StopTimes is enumerated, and it sees that sequence's contents at that moment,
            // not at load time. For example, with 3 trips and 1000 stop times, listing every
            // trip's stops does 3000 comparisons.
            var item =
                new TransitTrip(this._stopTimes.Where(st => st.TripId == line["trip_id"])) {
                                                                                                Id = line["trip_id"],
                                                                                                RouteId =
                                                                                                    line[
                                                                                                        "route_id"],
                                                                                                BlockId =
                                                                                                    line[
                                                                                                        "block_id"],
                                                                                                ServiceId =
                                                                                                    line[
                                                                                                        "service_id"],
                                                                                                Headsign =
                                                                                                    line[
                                                                                                        "trip_headsign"],
                                                                                                ShortName =
                                                                                                    line[
                                                                                                        "trip_short_name"],
                                                                                                DirectionId
                                                                                                    = direction,
                                                                                                ShapeId = line["shape_id"],							
                                                                                            };
            // The trip is added to Items before OnItemLoaded is called, so it is already in Items
            // when that call runs.
            Items.Add(item);
            OnItemLoaded(item);
        }
    }
}
