/*
 * Holds one route's descriptive fields and its trips, and points each trip's Route back at this
 * instance when the route is constructed.
 */
using System;
using System.Collections.Generic;
using BingVis.SilverlightClient.Common;

namespace BingVis.SilverlightClient.GoogleTransit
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

        public TransitRoute(IEnumerable<ITransitTrip> trips)
        {
            // The trips sequence is enumerated right here, so a null trips argument throws in the
            // constructor.
            Trips = trips;

            // ugliness.

            foreach (var t in Trips) t.Route = this;
        }
    }
}
