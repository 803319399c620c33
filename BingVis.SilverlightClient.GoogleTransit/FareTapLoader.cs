/*
 * Builds one FareTap from each positional line: time, stop name, card type, route name and amount.
 * Double quotes are stripped from every field first. Lines that fail to parse are dropped without
 * notice, and the rest go to Items and OnItemLoaded.
 */
using System;
using System.Globalization;
using BingVis.SilverlightClient.Common;


namespace BingVis.SilverlightClient.GoogleTransit
{
    public class FareTapLoader : TransitLoaderBase<IFareTap>, IFareTapLoader
    {
        #region constructors
        /// <summary>
        /// default constructor takes a single file
        /// </summary>
        /// <param name="file"></param>
        public FareTapLoader(IGTFSFile file)
            : base(file)
        {
        }
        #endregion

        #region public functions
        public override void ProcessItem(ICSVLine line)
        {
            bool success = true;
            FareTap tap = null;
            try
            {
                decimal amount = 0.0M;
                // If field 4 does not parse as a number, TryParse leaves amount at 0, so the tap
                // is still kept with a zero fare.
                decimal.TryParse(line[4].Replace("\"", ""), NumberStyles.Number, CultureInfo.InvariantCulture, out amount);
                tap = new FareTap()
                {
                    Time = DateTime.Parse(line[0].Replace("\"", "")),
                    StopName = line[1].Replace("\"", ""),
                    CardType = line[2].Replace("\"", ""),
                    RouteName = line[3].Replace("\"", ""),
                    Amount = amount,
                };
            }
            catch
            {
                // Any exception here, such as a bad date in field 0 or a missing field, drops the
                // whole line rather than stopping the load.
                success = false;
            }
            // Only a fully built tap is added and raised.
            if (success)
            {
                Items.Add(tap);
                OnItemLoaded(tap);
            }
        }
        #endregion
    }
}
