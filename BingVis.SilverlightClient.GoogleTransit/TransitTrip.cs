/*
 * Holds one GTFS trip's fields, keeping both the linked route object and its RouteId. The trip's
 * stop times can be set only through the constructor.
 */
using System.Collections.Generic;
using BingVis.SilverlightClient.Common;

namespace BingVis.SilverlightClient.GoogleTransit
{
    public class TransitTrip : ITransitTrip
    {
        #region ITransitTrip Members

        public ITransitRoute Route { get; set; }

        public string RouteId { get; set; }

        public string ServiceId { get; set; }

        public string Id { get; set; }

        public string Headsign { get; set; }

        public string ShortName { get; set; }

        public bool DirectionId { get; set; }

        public string BlockId { get; set; }

        public string ShapeId { get; set; }

        public IEnumerable<ITransitStopTime> StopTimes { get; private set; }

        #endregion

        /// <summary>
        /// Stores the given sequence itself and does not enumerate it, so a lazy sequence is
        /// evaluated only when StopTimes is read.
        /// </summary>
        public TransitTrip(IEnumerable<ITransitStopTime> stoptimes)
        {
            StopTimes = stoptimes;

        }
    }
}
