using BingVis.SilverlightClient.Common;

namespace BingVis.SilverlightClient
{
	/// <summary>
	/// One stop of the stops list. SelectStop tells the whole app that the stop is selected.
	/// </summary>
	public class TransitStopViewModel : ViewModelBase
	{
		public TransitStopViewModel( ITransitStop stop )
		{
			Stop = stop;
			SelectStop = new DelegateCommand<object>( x => AppMediator.Instance.Send( new StopSelectedMessage( Stop ) ) );
		}

		public ITransitStop Stop { get; private set; }

		public DelegateCommand<object> SelectStop { get; private set; }
	}
}
