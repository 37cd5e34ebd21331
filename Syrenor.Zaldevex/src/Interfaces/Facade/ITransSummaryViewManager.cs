/*
 * Declares transaction summary queries: all transactions or one class's over a date range, and
 * late, damaged or lost transactions filtered by library, year and class.
 */
using System;
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Facade
{
    public interface ITransSummaryViewManager
    {
        IEnumerable<TransSummaryView> GetAllForDateRange(DateTime? fromDate, DateTime? toDate);
        IEnumerable<TransSummaryView> GetForClassAndDateRange(string clsCode, DateTime? fromDate, DateTime? toDate);

        /// <summary>
        /// Here the dates are required, unlike the nullable range above. The library, year and
        /// class filters default to empty strings when omitted.
        /// </summary>
        IEnumerable<TransSummaryView> GetAllLate(DateTime fromDate, DateTime toDate, string libraryCode = "",
            string yearCode = "", string clsCode = "");

        IEnumerable<TransSummaryView> GetAllDamaged(DateTime fromDate, DateTime toDate, string libraryCode = "",
            string yearCode = "", string clsCode = "");

        IEnumerable<TransSummaryView> GetAllLost(DateTime fromDate, DateTime toDate, string libraryCode = "",
            string yearCode = "", string clsCode = "");
    }
}
