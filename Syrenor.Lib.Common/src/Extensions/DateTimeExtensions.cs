/*
 * Extension methods that drop the fractional-second part of a DateTime, plus a nullable overload
 * that passes null through unchanged.
 */
using System;

namespace Syrenor.Lib.Common.Extensions
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// Removes precision finer than Second precision
        /// </summary>
        public static DateTime GetDateTimeWithoutMilliseconds(this DateTime dt)
        {
            // Rebuilding the value from its parts sets milliseconds and all smaller ticks to zero,
            // so 10:15:30.789 becomes 10:15:30.000. The result's Kind is Unspecified whatever dt's
            // Kind was.
            DateTime result = new DateTime(
                dt.Year,
                dt.Month,
                dt.Day,
                dt.Hour,
                dt.Minute,
                dt.Second);

            return result;
        }

        /// <summary>
        /// Null returns null. Any other value is truncated the same way as in the non-nullable
        /// overload, including the Kind.
        /// </summary>
        public static DateTime? GetDateTimeWithoutMilliseconds(this DateTime? dt)
        {
            DateTime? result;
            
            if (dt == null)
            {
                result = null;
            }
            else
            {
                var dtVal = dt.Value;
                result = new DateTime(
                dtVal.Year,
                dtVal.Month,
                dtVal.Day,
                dtVal.Hour,
                dtVal.Minute,
                dtVal.Second);
            }

            return result;
        }
    }
}
