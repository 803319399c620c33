using System;
using System.Linq;

namespace BingVis.Common
{
	public static class DateTimeExtensions
	{
		/// <summary>
		/// Returns DateTime with minute set to last min at :00, :15, :30, :45
		/// </summary>
		/// <param name="time"></param>
		/// <returns></returns>
		public static DateTime GetQuarterHour(this DateTime time)
		{
			// Since 0 is included, the result never moves back past the start of the hour.
			return GetLastMinute(time, 0, 15, 30, 45);
		}

		/// <summary>
		/// Returns DateTime with minute set to last min at :00, :30
		/// </summary>
		/// <param name="time"></param>
		/// <returns></returns>
		public static DateTime GetHalfHour(this DateTime time)
		{
			return GetLastMinute(time, 0, 30);
		}

		/// <summary>
		/// Returns DateTime with minute/second/ms set to 0
		/// </summary>
		/// <param name="time"></param>
		/// <returns></returns>
		public static DateTime GetHour(this DateTime time)
		{
			// This builds a new DateTime, so the Kind of the input is not kept.
			return new DateTime(time.Year, time.Month, time.Day, time.Hour, 0, 0, 0);
		}

		/// <summary>
		/// Returns DateTime with minute set to the last specified time.
		/// </summary>
		/// <param name="time"></param>
		/// <returns></returns>
		public static DateTime GetLastMinute(this DateTime time, params int[] mins)
		{
			// Steps back one minute per call until the minute is in mins. For example, 10:37:42
			// with the quarter marks reaches 10:30, and the result is 10:30:00.000. An empty mins,
			// or one with no value from 0 to 59, recurses without end and overflows the stack. The
			// returned DateTime has Kind Unspecified.
			if (mins.Contains(time.Minute)) // we got it, return
				return new DateTime(time.Year, time.Month, time.Day, time.Hour, time.Minute, 0, 0);

			// else subtract 1 min and test again
			return GetLastMinute(time.AddMinutes(-1), mins);
		}
	}
}
