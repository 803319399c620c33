/*
 * Declares a generic loader contract that turns CSV lines into items of one type and reports each
 * item and completion through events; the typed interfaces fix the item type.
 */
using System.Collections.Generic;

namespace BingVis.Common
{
	public delegate void ItemLoadedEvent<T>(object sender, LoadedEventArgs<T> args);
	public delegate void DoneProcessingEvent(object sender, DoneProcessingEventArgs args);
	/// <summary>
	/// ILoader does not use this delegate, because its ItemLoaded event takes the generic delegate
	/// with LoadedEventArgs.
	/// </summary>
	public delegate void StopLoadedEvent(object sender, StopLoadedEventArgs args);

	public interface ILoader<T>
	{
		bool Processing { get; }
		List<T> Items { get; }
		void StopProcessing();
		void ProcessFile();
		void ProcessItem(ICSVLine line);
		event ItemLoadedEvent<T> ItemLoaded;
		event DoneProcessingEvent DoneProcessing;
	}

	public interface IFareTapLoader : ILoader<IFareTap> { }
	public interface ITransitStopLoader : ILoader<ITransitStop> { }
	public interface ITransitRouteLoader : ILoader<ITransitRoute> { }
	public interface ITransitStopTimeLoader : ILoader<ITransitStopTime> { }
	public interface ITransitTripLoader : ILoader<ITransitTrip> { }
}
