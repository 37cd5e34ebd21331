/*
 * Read-only transaction rows grouped by school year, filtered by nullable from and to dates plus a
 * library and location code. The interface does not extend IRepository.
 */
using Syrenor.Zaldevex.Model;
using System;
using System.Collections.Generic;

namespace Syrenor.Zaldevex.Interfaces.Data
{
	public interface IRefBookTransViewBySchoolYearRepository
	{
		IEnumerable<RefBookTransViewBySchoolYear> GetForDateRangeAndLocation(DateTime? fromDate, DateTime? toDate, string libraryCode, string locnCode);
	}
}
