/*
 * Turns each line of a compressed fare file into fare taps. The first value is the stop name, and
 * every later value is a "time|amount" pair. Each pair becomes one CompressedFareTap, which is
 * added to Items and announced through OnItemLoaded. The constructor replaces the parser the base
 * constructor built.
 */
using System;
using System.Globalization;
using System.Linq;

using BingVis.Common;

namespace BingVis.GoogleTransit
{
    public class CompressedFareTap
    {
        public string StopName
        {
            get;
            private set;
        }

        public decimal Amount
        {
            get;
            private set;
        }

        public DateTime Time
        {
            get;
            private set;
        }

        public CompressedFareTap(string name, decimal amt, DateTime time)
        {
            StopName = name;
            Amount = amt;
            Time = time;
        }
    }

    public class CompressedFareTapLoader : TransitLoaderBase<CompressedFareTap>
    {
        public CompressedFareTapLoader(IGTFSFile file) : base(file) 
        {
            _parser = new CSVParser("", false);
        }

        public override void ProcessItem(ICSVLine line)
        {
            var stopName = line[0];

            // Skip(1) leaves out the stop name, so a line with only a name adds no taps.
            foreach (var valPair in line.Values.Skip(1))
            {
                var splitVal = valPair.Split("|".ToCharArray());
                // The amount is read with the invariant culture, so "3.40" is 3.40 anywhere, while
                // the time is read with the current culture.
                var comp = new CompressedFareTap(stopName, decimal.Parse(splitVal[1], CultureInfo.InvariantCulture), DateTime.Parse(splitVal[0]));

                Items.Add(comp);
                OnItemLoaded(comp);
            }
        }
    }
}
