/*
 * Truncates times down to quarter-hour, half-hour or hour boundaries, and builds a shared list of
 * empty fare rows, one per quarter hour across the service day. GetLastMinute walks backward one
 * minute at a time, and GetNextMinute walks forward, until the minute matches one of the allowed
 * values. The static constructor builds the list once, from the date on which the class is first
 * used.
 */
using System;
using System.Linq;

namespace BingVis.SilverlightClient
{
	public static class DateTimeExtensions
	{
		public static DateTime GetQuarterHour(this DateTime time)
		{
			return time.GetLastMinute(0, 15, 30, 45);
		}

		public static DateTime GetHalfHour(this DateTime time)
		{
			return time.GetLastMinute(0, 30);
		}

		public static DateTime GetHour(this DateTime time)
		{
			return new DateTime(time.Year, time.Month, time.Day, time.Hour, 0, 0, 0);
		}

		/// <summary>
		/// Works recursively. If the minute is allowed, it returns that minute with seconds and
		/// milliseconds cleared; otherwise it retries one minute earlier. For example, 10:37:12
		/// with 0, 15, 30, 45 gives 10:37 → 10:36 … → 10:30:00. Each value in mins should be in
		/// 0–59, and there must be at least one, for the walk to stop.
		/// </summary>
		public static DateTime GetLastMinute(this DateTime time, params int[] mins)
		{
			if ( mins.Contains(time.Minute) )
				return new DateTime(time.Year, time.Month, time.Day, time.Hour, time.Minute, 0, 0);
			else
				return time.AddMinutes(-1).GetLastMinute(mins);
		}
	}

	public static class FareViewUtility
	{
		/// <summary>
		/// Created once by the static constructor. Every row's time carries the date from
		/// DateTime.Now at that moment.
		/// </summary>
		public static System.Collections.ObjectModel.ObservableCollection<FareViewModel> EmptyQuarterHoursList;
		
		static FareViewUtility()
		{
			EmptyQuarterHoursList = GenerateEmptyList(0, 15, 30, 45);
		}

		private static System.Collections.ObjectModel.ObservableCollection<FareViewModel> GenerateEmptyList(params int[] mins)
		{
			System.Collections.ObjectModel.ObservableCollection<FareViewModel> emptyList = new System.Collections.ObjectModel.ObservableCollection<FareViewModel>();
			// The window starts at 04:00 today and ends 22 hours later, at 02:00 the next day.
			DateTime start = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 4, 0, 0, 0);
			DateTime end = start.AddHours(22);

			for ( DateTime it = start; it < end; it = it.AddMinutes(1) )
			{
				// Moves to the next bucket minute. The loop's one-minute step then leaves that
				// minute, so there is one entry per bucket, giving 88 for quarter hours; a bucket
				// at the end or past it is not added.
				it = GetNextMinute(it, mins);
				if ( it < end )
					emptyList.Add(new FareViewModel(it));
			}

			return emptyList;
		}

		/// <summary>
		/// Mirror of GetLastMinute moving forward, without clearing seconds. For example, 04:01
		/// with quarter-hour minutes steps to 04:15.
		/// </summary>
		private static DateTime GetNextMinute(DateTime currTime, params int[] mins)
		{

			if ( mins.Contains(currTime.Minute) )
			{
				return currTime;
			}
			else
				return GetNextMinute(currTime.AddMinutes(1), mins);
		}
	}
}
