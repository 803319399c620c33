/*
 * Turns compressed fare lines into CompressedFareTap items, one per time/amount pair. Each line
 * holds a stop name followed by any number of pipe-separated pairs. Every tap is stored in Items
 * and reported through OnItemLoaded as it is made.
 */
using System;
using System.Globalization;
using System.Linq;
using BingVis.SilverlightClient.Common;


namespace BingVis.SilverlightClient.GoogleTransit
{
    public class CompressedFareTapLoader : TransitLoaderBase<CompressedFareTap>
    {
        #region constructors
        /// <summary>
        /// default constructor takes a single file
        /// </summary>
        /// <param name="file"></param>
        public CompressedFareTapLoader(IGTFSFile file)
            : base(file)
        {
            _parser = new CSVParser("", false);
        }
        #endregion

        #region public functions
        public override void ProcessItem(ICSVLine line)
        {
            string stopName;
            string[] timeAndAmount;
            CompressedFareTap newTap;
            stopName = line[0];
            // Field 0 is the stop name shared by every tap on the line. Each later field yields
            // one tap, so a line with only a stop name adds nothing.
            foreach (string value in line.Values.Skip(1))
            {
                // A value such as "08:15|2.50" splits into time "08:15" and amount 2.50. A value
                // without '|' makes the [1] index throw.
                timeAndAmount = value.Split("|".ToCharArray());

                // The amount is parsed with the invariant culture, but the time is parsed with the
                // current culture.
                newTap = new CompressedFareTap(stopName, decimal.Parse(timeAndAmount[1], CultureInfo.InvariantCulture),
                    DateTime.Parse(timeAndAmount[0]));
                Items.Add(newTap);
                OnItemLoaded(newTap);
            }
        }
        #endregion
    }
}
