/*
 * Message types carried over one shared Messenger: a stop selection carrying an ITransitStop, and
 * compression start, progress and completion messages carrying a total, a processed count and the
 * resulting stream. A message arrives only if both the sender and the receiver use
 * AppMediator.Instance.
 */
using GalaSoft.MvvmLight.Messaging;
using BingVis.SilverlightClient.Common;
using GalaSoft.MvvmLight;
using System.IO;

namespace BingVis.SilverlightClient
{
	/// <summary>
	/// Broadcast when a map stop is selected
	/// </summary>
	public class StopSelectedMessage : GenericMessage<ITransitStop>
	{
		public StopSelectedMessage( ITransitStop stop ) : base ( stop ) { }
	}

	public class CompressionStartedEvent : GenericMessage<int>
	{
		public CompressionStartedEvent( int count ) : base ( count ) { }
	}

	public class CompressionProgressEvent : GenericMessage<int>
	{
		public CompressionProgressEvent( int count ) : base( count ) { }
	}


	public class CompressionCompletedEvent : GenericMessage<Stream>
	{
		public CompressionCompletedEvent( Stream s ) : base ( s ) { }
	}

	public static class AppMediator
	{
		/// <summary>
		/// Created once per process, so every page and window shares these registrations.
		/// </summary>
		public static Messenger Instance = new Messenger();
	}
}
