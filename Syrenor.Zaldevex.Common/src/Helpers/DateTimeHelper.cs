using System;

namespace Syrenor.Zaldevex.Common.Helpers
{
    public class DateTimeHelper
    {
        public static DateTime SchoolYearStart(DateTime todaysDateTime)
        {
            // August onward starts a new year; earlier months still belong to the previous one,
            // so 2024-08-15 gives 2024-08-01.
            return todaysDateTime.Date.Month >= 8
                       ? new DateTime(todaysDateTime.Date.Year, 08, 01)
                       : new DateTime(todaysDateTime.Date.Year - 1, 08, 01);
        }
    }
}
