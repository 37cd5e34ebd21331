/*
 * Declares report queries over book transaction views. They filter by date range and by library
 * and location codes, and can group by gender, school year, or both. Further queries find books
 * not borrowed before a date, and books by creation date or publication year, including a missing
 * publication year.
 */
using System;
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Facade
{
    public interface IRefBookTransViewManager
    {
        /// <summary>
        /// The from and to dates are nullable, so a caller may pass null for either bound. The
        /// not-borrowed query instead requires a date.
        /// </summary>
        IEnumerable<RefBookTransView> GetForDateRangeAndLocation(DateTime? fromDate, DateTime? toDate, string libraryCode, string locnCode);

        IEnumerable<RefBookTransViewByGender> GetForDateRangeAndLocationByGender(DateTime? fromDate, DateTime? toDate,
            string libraryCode, string locnCode);

        IEnumerable<RefBookTransViewBySchoolYear> GetForDateRangeAndLocationBySchoolYear(DateTime? fromDate, DateTime? toDate,
            string libraryCode, string locnCode);

        IEnumerable<RefBookTransViewBySchoolYearGender> GetForDateRangeAndLocationBySchoolYearGender(
            DateTime? fromDate, DateTime? toDate, string libraryCode, string locnCode);

        IEnumerable<RefBookTransView> GetNotBorrowedForDateAndLocation(DateTime beforeDate, string libraryCode,
            string locnCode);

        IEnumerable<RefBookTransView> GetWhereCreationDateBefore(DateTime beforeCreationDate);

        /// <summary>
        /// Takes the year as a plain int; books with no recorded year are served by
        /// GetWherePublishedYearIsNull instead.
        /// </summary>
        IEnumerable<RefBookTransView> GetWherePublishedYearBefore(int publicationYear);

        IEnumerable<RefBookTransView> GetWherePublishedYearIsNull();
    }
}
