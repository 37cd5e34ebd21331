using System;

namespace Syrenor.Zaldevex.Common.Helpers
{
    public class DateTimeHelper
    {
        public static DateTime SchoolYearStart(DateTime todaysDateTime)
        {
            // Only September onward starts a new year; August still belongs to the previous one,
            // so 2024-08-15 gives 2023-08-01.
            return todaysDateTime.Date.Month > 8
                       ? new DateTime(todaysDateTime.Date.Year, 08, 01)
                       : new DateTime(todaysDateTime.Date.Year - 1, 08, 01);
        }
    }
}
