using System.Collections.Generic;
using System.Linq;
using BingVis.SilverlightClient.Common;

namespace BingVis.SilverlightClient.GoogleTransit
{
    /// <summary>
    /// loads transit trip data into memory
    /// each trip is given the stop times that reference its trip id
    /// </summary>
    public class TransitTripLoader : TransitLoaderBase<ITransitTrip>, ITransitTripLoader
    {
        #region private members
        /// <summary>
        /// Scanned in full once for every trip line, so loading costs trips times stop times.
        /// </summary>
        private System.Collections.Generic.IEnumerable<ITransitStopTime> _stopTimes;
        #endregion

        #region constructors
        /// <summary>
        /// default constructor that takes a single file
        /// </summary>
        /// <param name="file"></param>
        public TransitTripLoader(IGTFSFile file)
            : this(file, new List<ITransitStopTime>())
        {

        }

        /// <summary>
        /// new constructor based on parsed stop time data
        /// </summary>
        /// <param name="file"></param>
        /// <param name="stopTimes"></param>
        public TransitTripLoader(IGTFSFile file, IEnumerable<ITransitStopTime> stopTimes) : base(file)
        {
            // The stop times must be loaded before the trips are processed, or each trip gets an
            // empty list.
            _stopTimes = stopTimes;
        }
        #endregion

        #region public functions
        /// <summary>
        /// process a the trip data from the gtfs reader
        /// </summary>
        /// <param name="line"></param>
        public override void ProcessItem(ICSVLine line)
        {
            bool direction;
            TransitTrip trip;
            //parse the direction_id field to a bool
            direction = false;
            // Accepts "true"/"false" as well as the "0"/"1" form, and any other value reads as
            // false.
            if (!bool.TryParse(line["direction_id"], out direction))
                direction = line["direction_id"] == "1";

            //split the stop times to get only the stop time that applies to us
            trip = new TransitTrip(_stopTimes.Where(st => st.TripId == line["trip_id"]))
            {
                Id = line["trip_id"],
                RouteId = line["route_id"],
                BlockId = line["block_id"],
                ServiceId = line["service_id"],
                Headsign = line["trip_headsign"],
                ShortName = line["trip_short_name"],
                DirectionId = direction,
                ShapeId = line["shape_id"]
            };
            //add to collections etc
            Items.Add(trip);
            // Announced only after the trip has been added to Items, so listeners can already find
            // it there.
            OnItemLoaded(trip);
        }
        #endregion
    }
}
