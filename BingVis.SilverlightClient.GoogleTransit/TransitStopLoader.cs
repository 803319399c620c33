/*
 * Turns each row of a GTFS stops file into a TransitStop, reading columns by header name.
 * TransitLoaderBase calls ProcessItem for every line on its worker thread, and each stop that
 * builds is added to Items and then raised through ItemLoaded.
 */
using System;
using System.Globalization;
using System.IO;

using BingVis.SilverlightClient.Common;

namespace BingVis.SilverlightClient.GoogleTransit
{
    public class TransitStopLoader : TransitLoaderBase<ITransitStop>, ITransitStopLoader
    {
        /// <summary>
        /// The base constructor runs before this check, so the parser and worker already exist when
        /// a wrongly named file throws.
        /// </summary>
        public TransitStopLoader(IGTFSFile file)
            : base(file)
        {
            // Only a file named stops (any extension, any case) is accepted.
            if (!Path.GetFileNameWithoutExtension(file.FileName).Equals("stops", StringComparison.CurrentCultureIgnoreCase))
                throw new ArgumentException("This loader will only accept files named stops.txt");
        }

        public override void ProcessItem(ICSVLine line)
        {
            bool didWork = true;
            TransitStop newVal = new TransitStop();

            try
            {
                // Coordinates use the invariant culture, so "42.3625" parses alike in every
                // locale; Altitude is never set and stays zero.
                newVal = new TransitStop()
                {
                    Id = line["stop_id"],
                    Code = line["stop_code"],
                    Name = line["stop_name"],
                    Description = line["stop_desc"],
                    Latitude = double.Parse(line["stop_lat"], CultureInfo.InvariantCulture),
                    Longitude = double.Parse(line["stop_lon"], CultureInfo.InvariantCulture),
                    Zone_Id = line["zone_id"],
                    Location_Type = line["location_type"],
                    Parent_Station = line["parent_station"],
                };
                didWork = true;
            }
            catch (Exception)
            {
                // Rows whose latitude or longitude cannot be parsed are dropped without notice.
                didWork = false;
            }


            if (didWork)
            {
                Items.Add(newVal);
                // Raised after the add, so handlers already find the stop in Items.
                OnItemLoaded(newVal);
            }
        }
    }
}
