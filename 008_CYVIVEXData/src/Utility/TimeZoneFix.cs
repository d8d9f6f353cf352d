/*
 * Converts DateTime values between UTC and a named time zone used for SQL values, with W. Europe
 * Standard Time as the default zone; conversion exceptions are logged and the input is returned
 * unchanged.
 */
using System;
using System.Data.SqlTypes;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.Utility
{
    // Fix for daylight saving time (dst):
    public class TimeZoneFix
    {
       
        public const string ETC_TIME_ZONE = "W. Europe Standard Time";
        public const string UTC_TIME_ZONE = "UTC";
        
        public static TimeZoneInfo ConvertToTimeZone(string id)
        {
            // Looks for an exact, case-sensitive Id match among installed zones; null or empty
            // input, or no match, returns null.
            if (!string.IsNullOrEmpty(id))
            {
                foreach (TimeZoneInfo z in TimeZoneInfo.GetSystemTimeZones())
                {
                    if (z.Id.Equals(id))
                    {
                        return z;
                    }
                }
            }
            return null;
        }

        public static TimeZoneInfo GetDefaultTimeZone()
        {
            return ConvertToTimeZone(ETC_TIME_ZONE);
        }


        public static DateTime ConvertFromSQLDateTimeToUTC(DateTime dateTime, TimeZoneInfo sourceTimeZone)
        {
            try
            {
                if (sourceTimeZone != null)
                {
                    // A null or UTC source zone returns the value unconverted.
                    if (!sourceTimeZone.Equals(TimeZoneInfo.Utc))
                    {
                        return TimeZoneInfo.ConvertTimeToUtc(dateTime, sourceTimeZone);
                    }
                }
            }
            catch (Exception exc)
            {
                 CYVIVEXKernel.LogException(104, null, exc);
            }

            return dateTime;
        }

        // Fix for daylight saving time (dst):
        public static DateTime ConvertFromUTCToSQLDateTime(DateTime dateTime, TimeZoneInfo targetTimeZone)
        {
            try
            {
                if (targetTimeZone != null)
                {
                    // The input is first brought to UTC, with Local and Unspecified kinds treated
                    // as local machine time; for example, 12:00 UTC becomes 14:00 in W. Europe
                    // summer time.
                    var res = TimeZoneInfo.ConvertTimeFromUtc(dateTime.ToUniversalTime(), targetTimeZone);

                    if (targetTimeZone.Equals(TimeZoneInfo.Utc))
                    {
                        // A UTC target gets Kind set to Utc explicitly.
                        return DateTime.SpecifyKind(res, DateTimeKind.Utc);
                    }

                    return res;
                }
            }
            catch (Exception exc)
            {
                CYVIVEXKernel.LogException(105, null, exc);
            }          

            return dateTime;
        }
    }
}
