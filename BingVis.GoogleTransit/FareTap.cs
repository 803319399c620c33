/*
 * Holds one fare record; StandardizedStopName recomputes the cleaned and mapped stop name from
 * StopName on every read.
 */
using System;

using BingVis.Common;

namespace BingVis.GoogleTransit
{
    public class FareTap : IFareTap
    {
        public DateTime Time { get; set; }
        public string StopName { get; set; }
        public string CardType { get; set; }
        public string RouteName { get; set; }
        public decimal Amount { get; set; }

        public string StandardizedStopName
        {
            get { return FareStopLookup.GetStopName(StopName); }
        }
    }
}
