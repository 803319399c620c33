using System;
using System.Collections.Generic;

using BingVis.Common;

namespace BingVis.GoogleTransit
{
    public class TransitRoute : ITransitRoute
    {
        public string Id { get; set; }
        public string AgencyId { get; set; }
        public string ShortName { get; set; }
        public string LongName { get; set; }
        public string Description { get; set; }
        public int Type { get; set; }
        public string Url { get; set; }
        public string ColorHex { get; set; }
        public IEnumerable<ITransitTrip> Trips { get; private set; }

        /// <summary>
        /// Create a new transit route with a collection of trips
        /// </summary>
        /// <param name="trips">Trips that belong to the route</param>
        public TransitRoute(IEnumerable<ITransitTrip> trips)
        {
            this.Trips = trips;

            foreach (var t in Trips)
                t.Route = this;
        }
    }
}
