/*
 * Plain holder of one stop's fields; StandardizedName runs Name through StopNameLookup.GetStopName
 * on each read, a lookup separate from FareStopLookup.
 */
using BingVis.Common;

namespace BingVis.GoogleTransit
{
    public class TransitStop : ITransitStop
    {
        public string Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string Zone_Id { get; set; }
        public string Location_Type { get; set; }
        public string Parent_Station { get; set; }

        public string StandardizedName
        {
            get { return StopNameLookup.GetStopName(Name); }
        }
    }
}
