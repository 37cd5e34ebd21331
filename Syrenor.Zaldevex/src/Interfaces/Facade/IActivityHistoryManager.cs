/*
 * Declares reads of ActivityHistory within a date range and two ways to write entries: a
 * report-run record and a general entry.
 */
using System;
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Facade
{
    public interface IActivityHistoryManager
    {
        IEnumerable<ActivityHistory> GetAllForDates(DateTime fromDate, DateTime toDate);

        void AddReportActivity( string reportName, string userName, DateTime dateRun );

        /// <summary>
        /// Unlike AddReportActivity, this method returns a long value to the caller.
        /// </summary>
        long AddActivityHistory( DateTime historyDate, string description, string tableName, string operation, 
                                    string keyValues, bool gdPr, string createdBy);
    }
}
