/*
 * Describes one fare tap with settable time, stop, card type, route and amount, and derives a
 * standardized stop name from the raw stop name whenever it is read.
 */
using System;
using BingVis.SilverlightClient.Common;


namespace BingVis.SilverlightClient.GoogleTransit
{
    public class FareTap : IFareTap
    {
        private DateTime _time;

        public DateTime Time 
        {
            get { return _time; }
            set { _time = value; }
        }

        private string _stopName;

        public string StopName 
        {
            get { return _stopName; }
            set { _stopName = value; }
        }

        private string _cardType;

        public string CardType 
        {
            get { return _cardType; }
            set { _cardType = value; }
        }

        private string _routeName;

        public string RouteName 
        {
            get { return _routeName; }
            set { _routeName = value; }
        }

        private decimal _amount;

        public decimal Amount 
        {
            get { return _amount; }
            set { _amount = value; }
        }

        /// <summary>
        /// Computed on every read rather than stored, so it follows later changes to StopName; the
        /// lookup decides the result for null or unknown names.
        /// </summary>
        public string StandardizedStopName
        {
            get
            {
                return FareStopLookup.GetStopName(this.StopName);
            }
        }
    }
}
