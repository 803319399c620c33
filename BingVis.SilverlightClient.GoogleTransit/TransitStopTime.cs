namespace BingVis.SilverlightClient.GoogleTransit {
    using System;
    using BingVis.SilverlightClient.Common;

    /// <summary>
    /// One stop_times row: when a trip reaches and leaves a stop and its position in the trip's
    /// order.
    /// </summary>
    public class TransitStopTime : ITransitStopTime {
        /// <summary>
        /// Gets or sets the Trip Id of the StopTime
        /// </summary>
        public string TripId { get; set; }

        /// <summary>
        /// Gets or sets the Arrival time of the StopTime
        /// </summary>
        public DateTime Arrival { get; set; }

        /// <summary>
        /// Gets or sets the departure time of the StopTime
        /// </summary>
        public DateTime Departure { get; set; }

        /// <summary>
        /// Gets or sets the Stop of the StopTime
        /// </summary>
        public ITransitStop Stop { get; set; }

        /// <summary>
        /// Gets or sets the Sequence of the StopTime
        /// </summary>
        public int Sequence { get; set; }

        /// <summary>
        /// Gets or sets the HeadSign of the StopTime
        /// </summary>
        public string HeadSign { get; set; }

        /// <summary>
        /// Gets or sets the PickupType of the StopTime
        /// </summary>
        public int PickupType { get; set; }

        /// <summary>
        /// Gets or sets the DropoffType of the StopTime
        /// </summary>
        public int DropoffType { get; set; }

        /// <summary>
        /// Gets or sets the Traveled Distance of the StopTime
        /// </summary>
        public double ShapeDistTraveled { get; set; }

        /// <summary>
        /// Only Stop is set; times default to DateTime.MinValue and numeric fields to zero, so the
        /// result carries no schedule.
        /// </summary>
        public static TransitStopTime FromStop(ITransitStop stop) {
            return new TransitStopTime {Stop = stop};
        }
    }
}
