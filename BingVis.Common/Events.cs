/*
 * Generic event data that wraps one loaded item, with subclasses that fix the item type to a
 * transit stop or a fare tap.
 */
using System;

namespace BingVis.Common
{
	public class LoadedEventArgs<T> : EventArgs
	{
		public T Item { get; set; }

		public LoadedEventArgs(T item)
		{
			Item = item;
		}
	}

	public class StopLoadedEventArgs : LoadedEventArgs<ITransitStop>
	{
		public StopLoadedEventArgs(ITransitStop stop)
			: base(stop)
		{
		}
	}
	public class FareLoadedEventArgs : LoadedEventArgs<IFareTap>
	{
		public FareLoadedEventArgs(IFareTap tap)
			: base(tap)
		{
		}
	}
}
