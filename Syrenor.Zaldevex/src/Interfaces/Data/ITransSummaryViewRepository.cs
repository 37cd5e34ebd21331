/*
 * Read-only transaction summary rows, with reads also coming from the base readable repository. It
 * filters by a nullable date range, optionally narrowed to one class code.
 */
using Syrenor.Zaldevex.Model;
using System;
using System.Collections.Generic;

namespace Syrenor.Zaldevex.Interfaces.Data
{
	public interface ITransSummaryViewRepository : IBaseReadableRepository<TransSummaryView>, IRepository
    {
		IEnumerable<TransSummaryView> GetAllForDateRange(DateTime? fromDate, DateTime? toDate);
		IEnumerable<TransSummaryView> GetForClassAndDateRange(string clsCode, DateTime? fromDate, DateTime? toDate);
    }
}
