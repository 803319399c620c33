/*
 * Reads fare lines whose values are time, stop, card type, route and amount. It strips double
 * quotes from each value and adds a FareTap for each line that builds without an exception.
 */
using System;
using System.Globalization;

using BingVis.Common;

namespace BingVis.GoogleTransit
{
    public class FareTapLoader : TransitLoaderBase<IFareTap>, IFareTapLoader
    {
        public FareTapLoader(IGTFSFile file) 
            : base(file)
        {
        }

        #region ILoader Members

        public override void ProcessItem(ICSVLine line)
        {
            bool didWork = true;
            FareTap newVal = null;

            try
            {
                decimal amt = 0.0M;
                // If the amount doesn't parse, TryParse leaves amt at 0, so the tap is still kept
                // with an amount of zero.
                decimal.TryParse(line[4].Replace("\"", ""), NumberStyles.Number, CultureInfo.InvariantCulture, out amt);

                newVal = new FareTap()
                {
                    Time = DateTime.Parse(line[0].Replace("\"", "")),
                    StopName = line[1].Replace("\"", ""),
                    CardType = line[2].Replace("\"", ""),
                    RouteName = line[3].Replace("\"", ""),
                    Amount = amt
                };
            }
            catch
            {
                // Any exception, such as a time DateTime.Parse rejects, drops the line without
                // notice; the base class still counts it as processed.
                didWork = false;
            }

            if (didWork)
            {
                Items.Add(newVal);
                OnItemLoaded(newVal);
            }
        }

        #endregion
    }
}
