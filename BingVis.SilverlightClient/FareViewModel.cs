using System;

namespace BingVis.SilverlightClient
{
	/// <summary>
	/// The fares of one stop in one quarter hour.
	/// </summary>
	public class FareViewModel : ViewModelBase
	{
		public FareViewModel( DateTime time )
		{
			Time = time;
		}

		public DateTime Time { get; private set; }

		public decimal Amount { get; set; }
	}
}
