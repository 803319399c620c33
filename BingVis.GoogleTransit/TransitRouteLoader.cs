using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using BingVis.Common;

namespace BingVis.GoogleTransit
{
    public class TransitRouteLoader : TransitLoaderBase<ITransitRoute>, ITransitRouteLoader
    {
        IEnumerable<ITransitTrip> _trips;
        
        /// <summary>
        /// Create a transit route loader over a GTFSFile
        /// </summary>
        /// <param name="file">GTFS Formatted route file</param>
        public TransitRouteLoader(IGTFSFile file)
            :this(file, new List<ITransitTrip>())
        {
        }

        /// <summary>
        /// Create a transit route loader over a GTFSFile
        /// </summary>
        /// <param name="file">GTFS Formatted route file</param>
        /// <param name="trips">Collection of trips for the routes</param>
        public TransitRouteLoader(IGTFSFile file, IEnumerable<ITransitTrip> trips)
            : base(file)
        {
            _trips = trips;
        }

        /// <summary>
        /// A route_type that cannot be parsed gives Type 0.
        /// </summary>
        public override void ProcessItem(ICSVLine line)
        {
            int type = 0;
            int.TryParse(line["route_type"], out type);

            // The TransitRoute constructor enumerates this filtered sequence and sets Route on
            // each matching trip. The filter scans every trip for each route line.
            var result = new TransitRoute(_trips.Where(t => t.RouteId == line["route_id"]))
            {
                Id = line["route_id"],
                ShortName = line["route_short_name"],
                LongName = line["route_long_name"],
                Description = line["route_desc"],
                Url = line["route_url"],
                ColorHex = line["route_color"],
                AgencyId = line["agency_id"],
                Type = type
            };

            Items.Add(result);
            OnItemLoaded(result);
        }
        
    }
}
