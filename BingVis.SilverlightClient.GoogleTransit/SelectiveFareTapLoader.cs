/*
 * Loads fare taps for a single stop only, passing each matching line to the FareTapLoader parsing
 * and skipping the others.
 */
using BingVis.SilverlightClient.Common;

namespace BingVis.SilverlightClient.GoogleTransit
{   
    public class SelectiveFareTapLoader : FareTapLoader
    {
        #region private members
        string _stopName = string.Empty;
        #endregion

        #region constructors
        public SelectiveFareTapLoader(IGTFSFile file, string stopName)
            : base(file)
        {
            _stopName = stopName;
        }
        #endregion

        #region public functions
        public override void ProcessItem(ICSVLine line)
        {
            // Field 1 is compared with the stop name that StopNameLookup returns for the name
            // given at construction.
            if (FareStopLookup.CompareStopNames(line[1], StopNameLookup.GetStopName(_stopName))) base.ProcessItem(line);
        }
        #endregion
    }
}
