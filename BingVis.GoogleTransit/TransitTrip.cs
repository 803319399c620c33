/*
 * Holds one trip's fields as settable properties, plus the stop times handed to its constructor,
 * which cannot be replaced afterwards.
 */
namespace BingVis.GoogleTransit {
    using System.Collections.Generic;

    using BingVis.Common;

    public class TransitTrip : ITransitTrip {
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

        /// <summary>
        /// The sequence is stored as given, so a lazy query, such as the one the loader passes, is
        /// re-run on each enumeration.
        /// </summary>
        public TransitTrip(IEnumerable<ITransitStopTime> stoptimes) {
            this.StopTimes = stoptimes;
        }
    }

}
