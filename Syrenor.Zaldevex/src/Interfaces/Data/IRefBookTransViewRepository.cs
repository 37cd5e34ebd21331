/*
 * Read-only reference book transaction rows, filtered by date range and location, by creation
 * date, or by published year. There is also a query for books not borrowed at a location.
 */
using Syrenor.Zaldevex.Model;
using System;
using System.Collections.Generic;

namespace Syrenor.Zaldevex.Interfaces.Data
{
	public interface IRefBookTransViewRepository
	{
		IEnumerable<RefBookTransView> GetForDateRangeAndLocation(DateTime? fromDate, DateTime? toDate, string libraryCode, string locnCode);
		IEnumerable<RefBookTransView> GetWhereCreationDateBefore(DateTime beforeCreationDate);
		/// <summary>
		/// The year cut-off is an int year, and a separate query fetches books with no published
		/// year.
		/// </summary>
		IEnumerable<RefBookTransView> GetWherePublishedYearBefore(int publicationYear);
		IEnumerable<RefBookTransView> GetWherePublishedYearIsNull();
		/// <summary>
		/// Takes a plain DateTime cut-off, unlike the nullable range in GetForDateRangeAndLocation.
		/// </summary>
		IEnumerable<RefBookTransView> GetNotBorrowedForDateAndLocation(DateTime beforeDate, string libraryCode, string locnCode);
	}
}
