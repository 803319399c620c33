using System;
using System.Collections.Generic;

namespace BingVis.Common
{
	/// <summary>
	/// A parsed line can be read by header field name or by zero-based column index.
	/// </summary>
	public interface ICSVLine
	{
		string this[string fieldName] { get; }
		string this[int column] { get; }
		IEnumerable<string> Values { get; }
	}

	/// <summary>
	/// Defines values needed for a transaction on the fare system
	/// </summary>
	public interface IFareTap
	{
		DateTime Time { get; set; }
		string StopName { get; set; }
		string CardType { get; set; }
		string RouteName { get; set; }
		decimal Amount { get; set; }

		/// <summary>
		/// This is read-only, so implementations derive it, presumably from StopName, rather than
		/// storing it separately.
		/// </summary>
		string StandardizedStopName { get; }
	}

	/// <summary>
	/// The lookup decides what counts as the same stop. Names with no mapping pass through
	/// unchanged, so callers never get a missing value for an unknown name.
	/// </summary>
	public interface IStopNameLookup
	{
		/// <summary>
		/// Translates a given stopname into the "normalized" version if found, else return the passed-in name.
		/// </summary>
		/// <param name="stopName"></param>
		/// <returns></returns>
		string TranslateStopName(string stopName);

		/// <summary>
		/// Returns true if the IDs of both of our stop names are equivalent
		/// </summary>
		/// <param name="stop1"></param>
		/// <param name="stop2"></param>
		/// <returns></returns>
		bool CompareStopNames(string stop1, string stop2);
	}

	/// <summary>
	/// Represents a transit stop, like a row in stops.txt
	/// </summary>
	public interface ITransitStop
	{
		string Id { get; set; }
		string Code { get; set; }
		string Name { get; set; }
		string Description { get; set; }
		double Latitude { get; set; }
		double Longitude { get; set; }
	}

	/// <summary>
	/// Represents a route line from routes.txt, with the trips that run on it
	/// </summary>
	public interface ITransitRoute
	{
		string Id { get; set; }
		string AgencyId { get; set; }
		string ShortName { get; set; }
		string LongName { get; set; }
		string Description { get; set; }
		int Type { get; set; }
		string Url { get; set; }
		string ColorHex { get; set; }
		IEnumerable<ITransitTrip> Trips { get; }
	}

	/// <summary>
	/// Represents a transit stop time, like a row in stop_times.txt
	/// </summary>
	public interface ITransitStopTime
	{
		string TripId { get; set; }
		DateTime Arrival { get; set; }
		DateTime Departure { get; set; }
		ITransitStop Stop { get; set; }
		/// <summary>
		/// Gives the order of this stop within its trip. Stop times are ordered by this value, not
		/// by arrival.
		/// </summary>
		int Sequence { get; set; }
		string HeadSign { get; set; }
		int PickupType { get; set; }
		int DropoffType { get; set; }
		double ShapeDistTraveled { get; set; }
	}


	/// <summary>
	/// Represents a trip line from trips.txt
	/// </summary>
	public interface ITransitTrip
	{
		ITransitRoute Route { get; set; }
		string RouteId { get; set; }
		string ServiceId { get; set; }
		string Id { get; set; }
		string Headsign { get; set; }
		string ShortName { get; set; }
		/// <summary>
		/// Stored as a bool, so only two directions can be represented.
		/// </summary>
		bool DirectionId { get; set; }
		string BlockId { get; set; }
		string ShapeId { get; set; }
		/// <summary>
		/// Read-only here. The trip exposes its stop times but callers cannot replace the
		/// collection.
		/// </summary>
		IEnumerable<ITransitStopTime> StopTimes { get; }
	}
}
