/*
 * Holds a fare tap's stop name, amount and time as values that cannot change after construction.
 */
using System;

namespace BingVis.SilverlightClient.GoogleTransit
{
    public class CompressedFareTap
    {
        /// <summary>
        /// Arguments are stored as given, without checks.
        /// </summary>
        public CompressedFareTap(string name, decimal amt, DateTime time)
        {
            this.StopName = name;
            this.Amount = amt;
            this.Time = time;
        }

        public string StopName { get; private set; }
        public decimal Amount { get; private set; }
        public DateTime Time { get; private set; }
    }
}
