/*
 * Produces transaction summary rows for a date range. Some methods pass the range straight to the
 * repository. The late, damaged and lost reports instead build a parameterised where clause plus a
 * status condition for a grouped query. Each public method first sets a logging context from its
 * arguments.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Interfaces.Facade;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Facade
{
    public class TransSummaryViewManager : BaseManager, ITransSummaryViewManager
    {
        private readonly ITransSummaryViewRepository _transSummaryViewRepository;

        public TransSummaryViewManager(ITransSummaryViewRepository transSummaryViewRepository)
        {
            _transSummaryViewRepository = transSummaryViewRepository;
        }

        /// <summary>
        /// The nullable dates are handed to the repository unchanged, so how a null bound is
        /// treated depends on its query.
        /// </summary>
        public IEnumerable<TransSummaryView> GetAllForDateRange(DateTime? fromDate, DateTime? toDate)
        {
            CreateLoggingContext(new Dictionary<string, object>
            {
                { "fromDate", fromDate }, { "toDate", toDate }
            });

            var error = _transSummaryViewRepository.GetAllForDateRange(fromDate, toDate);

            return error;
        }

        public IEnumerable<TransSummaryView> GetForClassAndDateRange(string clsCode, DateTime? fromDate, DateTime? toDate)
        {
            CreateLoggingContext(new Dictionary<string, object>
            {
                { "clsCode", clsCode }, { "fromDate", fromDate }, { "toDate", toDate }
            });
            
            var error = _transSummaryViewRepository.GetForClassAndDateRange(clsCode, fromDate, toDate);

            return error;
        }

        /// <summary>
        /// Late, damaged and lost differ only in the status condition passed to the shared query.
        /// Empty or whitespace filter codes are ignored.
        /// </summary>
        public IEnumerable<TransSummaryView> GetAllLate(DateTime fromDate, DateTime toDate, string libraryCode = "", string yearCode = "", string clsCode = "")
        {
            CreateLoggingContext(new Dictionary<string, object>()
            {
                { "fromDate", fromDate}, { "toDate", toDate }, { "libraryCode", libraryCode }, { "yearCode", yearCode }, { "clsCode", clsCode }
            });

            // NULLIF turns the literal #0001/01/01# into NULL, so COUNT counts only rows whose
            // Date_Returned is neither NULL nor that literal. A group passes when at least one
            // such row exists.
            var status = "COUNT(NULLIF(t.Date_Returned,#0001/01/01#)) > 0";

            var results = GetAllTransSummaryViewsForStatusAndDates(status, fromDate, toDate, libraryCode, yearCode, clsCode);

            return results;
        }

        public IEnumerable<TransSummaryView> GetAllDamaged(DateTime fromDate, DateTime toDate, string libraryCode = "", string yearCode = "", string clsCode = "")
        {
            CreateLoggingContext(new Dictionary<string, object>()
            {
                { "fromDate", fromDate}, { "toDate", toDate }, { "libraryCode", libraryCode }, { "yearCode", yearCode }, { "clsCode", clsCode }
            });

            // IsDamaged is cast to int so that it can be summed, and a single flagged transaction
            // in the group makes the sum positive.
            var status = "SUM(CAST(t.IsDamaged AS int)) > 0";

            var results = GetAllTransSummaryViewsForStatusAndDates(status, fromDate, toDate, libraryCode, yearCode, clsCode);

            return results;
        }

        public IEnumerable<TransSummaryView> GetAllLost(DateTime fromDate, DateTime toDate, string libraryCode = "", string yearCode = "", string clsCode = "")
        {
            CreateLoggingContext(new Dictionary<string, object>()
            {
                { "fromDate", fromDate}, { "toDate", toDate }, { "libraryCode", libraryCode }, { "yearCode", yearCode }, { "clsCode", clsCode }
            });

            // Applies the same test as the damaged report, but to the IsLost flag.
            var status = "SUM(CAST(t.IsLost AS int)) > 0";

            var results = GetAllTransSummaryViewsForStatusAndDates(status, fromDate, toDate, libraryCode, yearCode, clsCode);

            return results;
        }

        /// <summary>
        /// Builds the where clause with parameters only; optional filters append AND clauses. The
        /// status is the having clause GetAllAndGroupBy applies to each borrower's grouped row.
        /// </summary>
        private IEnumerable<TransSummaryView> GetAllTransSummaryViewsForStatusAndDates(string status, DateTime fromDate, DateTime toDate, string libraryCode, string yearCode, string clsCode)
        {
            var sqlStartStr = "t.Date_Out >= @FromDate AND t.Date_Out <= @ToDate";
            // Both bounds are inclusive, and toDate is widened to 23:59:59 on its own day so that
            // transactions throughout the last day are included. A toDate at midnight or at noon
            // both end at 23:59:59 that day, while fromDate keeps the time it was passed with.
            var parms = new List<IDbDataParameter>() { new DbParameter("@FromDate", fromDate), new DbParameter("@ToDate", new DateTime(toDate.Year, toDate.Month, toDate.Day, 23, 59, 59)) };

            // Each filter appends its clause and adds its parameter in step with it. For example,
            // supplying only libraryCode "A1" gives "... <= @ToDate AND t.LibraryCode =
            // @LibraryCode" with three parameters.
            if(!string.IsNullOrWhiteSpace(libraryCode))
            {
                sqlStartStr += " AND t.LibraryCode = @LibraryCode";
                parms.Add(new DbParameter("@LibraryCode", libraryCode));
            }

            if(!string.IsNullOrWhiteSpace(yearCode))
            {
                sqlStartStr += " AND Y.YearCode = @YearCode";
                parms.Add(new DbParameter("@YearCode", yearCode));
            }

            if(!string.IsNullOrWhiteSpace(clsCode))
            {
                sqlStartStr += " AND p.ClsCode = @ClassCode";
                parms.Add(new DbParameter("@ClassCode", clsCode));
            }


            // The status text reaching this call is always one of the three fixed strings above,
            // while every caller-supplied value travels in parms.
            var results = _transSummaryViewRepository.GetAllAndGroupBy(sqlStartStr, status, parms.ToArray());

            return results;
        }
    }
}
