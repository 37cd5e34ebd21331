/*
 * Read-only class and borrower totals for a nullable date range and class code. The interface does
 * not extend IRepository, so it exposes no shared connection or transaction.
 */
using Syrenor.Zaldevex.Model;
using System;
using System.Collections.Generic;

namespace Syrenor.Zaldevex.Interfaces.Data
{
	public interface ITransTotalsRepository
	{
		IEnumerable<ClassTotals> GetActiveClassTotalReadFor(DateTime? fromDate, DateTime? toDate, string clsCode);
		IEnumerable<BorrowerTotals> GetActiveBorrowerTotalReadFor(DateTime? fromDate, DateTime? toDate, string clsCode);
	}
}
