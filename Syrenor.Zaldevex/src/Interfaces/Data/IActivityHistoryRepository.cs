/*
 * Declares storage for activity history records: fetching those in a date range or one record by
 * its id, and inserting new records.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Syrenor.Zaldevex.Model;
namespace Syrenor.Zaldevex.Interfaces.Data
{
    public interface IActivityHistoryRepository : IRepository
    {
        IEnumerable<ActivityHistory> GetAllForDates(DateTime fromDate, DateTime toDate);
        ActivityHistory Get(long historyId);
        long Insert(ActivityHistory activityHistory);
    }
}
