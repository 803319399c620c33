using System.Linq;

using BingVis.Common;

namespace BingVis.GoogleTransit
{
    public class SelectiveFareTapLoader : FareTapLoader
    {
        string _stopName = string.Empty;

        /// <summary>
        /// Create a fare tap loader which can load specific stops
        /// </summary>
        /// <param name="file">The original file to read data from</param>
        /// <param name="stopName">The specific stop to load</param>
        public SelectiveFareTapLoader(IGTFSFile file, string stopName) : base(file) { _stopName = stopName; }

        /// <summary>
        /// The wanted stop is first standardized with the schedule lookup. CompareStopNames then
        /// runs both names through the fare lookup before comparing them case-insensitively.
        /// </summary>
        public override void ProcessItem(ICSVLine line)
        {
            // Only take the specified stop
            if(BingVis.GoogleTransit.FareStopLookup.CompareStopNames(line[1], StopNameLookup.GetStopName(_stopName)))
                base.ProcessItem(line);
        }
    }
}
