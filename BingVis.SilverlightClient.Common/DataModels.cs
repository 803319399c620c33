/*
 * Declares the contracts shared by the client for turning GTFS files into transit objects and fare
 * taps. A file source supplies IGTFSFile objects, a CSV parser turns them into ICSVLine rows, and
 * typed loaders build items from those rows, exposing events for each loaded item and for the end
 * of a run. The transit interfaces model routes, trips, stop times and stops, with stops carrying
 * an ILocation for placement. DateTime extensions round times down to hour, half-hour or
 * quarter-hour buckets and replace the time of day.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace BingVis.SilverlightClient.Common
{
    #region Event args
    /// <summary>
    /// Generic handler shape for per-item notifications; the item travels in LoadedEventArgs rather
    /// than as a separate parameter.
    /// </summary>
    public delegate void ItemLoadedEvent<T>(object sender, LoadedEventArgs<T> args);
    public delegate void StopLoadedEvent(object sender, StopLoadedEventArgs args);
    public class LoadedEventArgs<T> : EventArgs
    {
        public T Item { get; set; }

        public LoadedEventArgs(T item)
        {
            Item = item;
        }
    }

    /// <summary>
    /// Adds no members; it only fixes the item type to ITransitStop for StopLoadedEvent handlers.
    /// </summary>
    public class StopLoadedEventArgs : LoadedEventArgs<ITransitStop>
    {
        public StopLoadedEventArgs(ITransitStop stop)
            :base(stop)
        { }
    }

    #endregion

    /// <summary>
    /// The shorter constructors chain to the three-argument one, so any coordinate not given
    /// defaults to 0.0.
    /// </summary>
    public class LocationBase : ILocation
    {
        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public double Altitude { get; set; }

        public LocationBase()
            :this(0.0, 0.0, 0.0) { }

        public LocationBase(double lat, double lon)
            :this(lat, lon, 0.0) { }

        public LocationBase(double lat, double lon, double alt)
        {
            this.Latitude = lat;
            this.Longitude = lon;
            this.Altitude = alt;
        }
    }

    public delegate void DoneProcessingEvent(object sender, DoneProcessingEventArgs args);

    public class DoneProcessingEventArgs : EventArgs
    {
        public int NumProcessed { get; set; }
        public bool HadErrors { get; set; }
        public object Result { get; set; }

        /// <summary>
        /// Result is typed as object, so handlers must cast it to whatever the loader produced.
        /// </summary>
        public DoneProcessingEventArgs(int numP, bool hadError, object result)
        {
            NumProcessed = numP;
            HadErrors = hadError;
            Result = result;
        }
    }

    /// <summary>
    /// A loader turns one parsed CSV row at a time into an item through ProcessItem, while
    /// ProcessFile drives a whole file and Processing reports whether a run is active.
    /// </summary>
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

    public interface ITransitStopTimeLoader : ILoader<ITransitStopTime> { }

    public interface ITransitTripLoader : ILoader<ITransitTrip> { }

    public interface IGTFSPackageLoader
    {
        List<IGTFSFile> ParseFiles(IFileLoader fileLoader);
    }

    public interface IFileLoader
    {
        IEnumerable<IGTFSFile> Files { get; }
    }

    /// <summary>
    /// Dispose is declared here without IDisposable, so a using statement cannot wrap an IGTFSFile
    /// and callers must call Dispose themselves.
    /// </summary>
    public interface IGTFSFile
    {
        string FullPath { get; }
        string FileName { get; }
        Stream BaseStream { get; }
        IEnumerable<string> Lines { get; }
        void Dispose();
    }
    public interface ICSVParser
    {
        List<ICSVLine> ParseFile(IGTFSFile file);
        IEnumerable<ICSVLine> GetLines(IGTFSFile file);
        ICSVLine ParseLine(string line);
    }


    /// <summary>
    /// A row can be read either by header field name or by column position.
    /// </summary>
    public interface ICSVLine
    {
        string this[string fieldName] { get; }

        string this[int column] { get; }

        IEnumerable<string> Values { get; }
    }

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

    public interface ITransitTrip
    {
        ITransitRoute Route { get; set; }

        string RouteId { get; set; }

        string ServiceId { get; set; }

        string Id { get; set; }

        string Headsign { get; set; }

        string ShortName { get; set; }

        /// <summary>
        /// Being a bool, this can hold only two trip directions.
        /// </summary>
        bool DirectionId { get; set; }

        string BlockId { get; set; }

        string ShapeId { get; set; }

        IEnumerable<ITransitStopTime> StopTimes { get; }
    }

    public interface ITransitStopTime
    {
        string TripId { get; set; }

        DateTime Arrival { get; set; }

        DateTime Departure { get; set; }

        ITransitStop Stop { get; set; }

        int Sequence { get; set; }

        string HeadSign { get; set; }

        int PickupType { get; set; }

        int DropoffType { get; set; }

        double ShapeDistTraveled { get; set; }
    }

    public interface ILocation
    {
        double Latitude { get; set; }
        double Longitude { get; set; }
        double Altitude { get; set; }
    }

    /// <summary>
    /// A stops row, placed on the map through its location.
    /// </summary>
    public interface ITransitStop : ILocation
    {
        string Id { get; set; }
        string Code { get; set; }
        string Name { get; set; }
        string Description { get; set; }
    }

    public static class DateTimeExtensions
    {
        /// <summary>
        /// Example: 10:37:42 steps back a minute at a time until 10:30:42, whose minute is 30, and
        /// returns 10:30:00.
        /// </summary>
        public static DateTime GetQuarterHour(this DateTime time)
        {
            return time.GetLastMinute(new [] {0, 15, 30, 45});
        }

        public static DateTime GetHalfHour(this DateTime time)
        {
            return time.GetLastMinute(new [] { 0, 30 });
        }

        /// <summary>
        /// The DateTime constructor used here leaves Kind as Unspecified and drops minutes, seconds
        /// and milliseconds.
        /// </summary>
        public static DateTime GetHour(this DateTime time)
        {
            return new DateTime(time.Year, time.Month, time.Day, time.Hour, 0, 0, 0);
        }

        /// <summary>
        /// Recurses back one minute per call until the minute is listed, so mins needs at least one
        /// value from 0 to 59 for the search to end, taking at most 59 steps back. AddMinutes can
        /// cross hour and day boundaries: 00:05 with mins {30} returns 23:30 of the previous day.
        /// </summary>
        public static DateTime GetLastMinute(this DateTime time, params int[] mins)
        {
            if (mins.Contains(time.Minute))
                return new DateTime(time.Year, time.Month, time.Day, time.Hour, time.Minute, 0, 0);
            else
                return time.AddMinutes(-1).GetLastMinute(mins);
        }

        /// <summary>
        /// Keeps the date and replaces the time of day; the DateTime constructor throws
        /// ArgumentOutOfRangeException for an hour, minute or second outside its range.
        /// </summary>
        public static DateTime WithTimeOfDay(this DateTime date, int hour, int minute, int second)
        {
            return new DateTime(date.Year, date.Month, date.Day, hour, minute, second);
        }

        public static DateTime WithTimeOfDay(this DateTime date, int hour)
        {
            return date.WithTimeOfDay(hour, 0, 0);
        }

        public static DateTime WithTimeOfDay(this DateTime date, int hour, int minute)
        {
            return date.WithTimeOfDay(hour, minute, 0);
        }
    }

    public interface IFareTap
    {
        DateTime Time { get; set; }
        string StopName { get; set; }
        string CardType { get; set; }
        string RouteName { get; set; }
        decimal Amount { get; set; }
        string StandardizedStopName { get; }
    }

    public class FareLoadedEventArgs : LoadedEventArgs<IFareTap>
    {
        public FareLoadedEventArgs(IFareTap tap):base(tap)
        { }
    }

    /// <summary>
    /// CompareStopNames returns a bool, so it is a match test between two names rather than an
    /// ordering.
    /// </summary>
    public interface IStopNameLookup
    {
        string TranslateStopName(string stopName);
        bool CompareStopNames(string stop1, string stop2);
    }
}
