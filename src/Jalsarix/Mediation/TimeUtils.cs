/*
 * Static helpers for time measured from the Unix epoch. GetTimestamp and GetCurrentUTSeconds
 * measure the current UTC time from 1970-01-01, in milliseconds and whole seconds. isSameDay
 * treats both of its arguments as seconds and compares their difference.
 */
using UnityEngine;
using System;

namespace Jalsarix.Mediation {
    internal class TimeUtils{
	
		static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, 0);
	
		public TimeUtils()
		{

		}

		/// <summary>
		/// Returns true when the two values are less than 86400 seconds apart in either direction,
		/// because TimeSpan.Days truncates toward zero. For example, 100 and 86499 differ by 86399,
		/// which gives Days 0 and true, even if they fall on different calendar days.
		/// </summary>
		public static bool isSameDay(long day1, long day2)
		{
			TimeSpan ts1 = TimeSpan.FromSeconds(day1);
			TimeSpan ts2 = TimeSpan.FromSeconds(day2);
			TimeSpan ts = ts2 - ts1;
			int day = ts.Days;
			if (day == 0)
			{
				return true;
			}
			return false;
		}
		
		public static long GetTimestamp()
		{
			return Convert.ToInt64((DateTime.UtcNow - Epoch).TotalMilliseconds);
		}
		
		public static long GetCurrentUTCMilliSeconds()
		{
			TimeZone timeZone = TimeZone.CurrentTimeZone;
			DateTime Jan1st1970 = timeZone.ToLocalTime(Epoch);
			DateTime mDateTime = timeZone.ToLocalTime(DateTime.Now);
			TimeSpan ts = mDateTime - Jan1st1970;
			return (long) ts.TotalMilliseconds;
		}
		
		public static long GetCurrentUTSeconds(){
			// The cast truncates the fractional seconds.
			return (long) (DateTime.UtcNow.Subtract(Epoch)).TotalSeconds;
		}
	}

}
