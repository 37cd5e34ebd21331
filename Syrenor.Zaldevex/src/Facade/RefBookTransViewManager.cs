/*
 * Gives read-only access to reference book transaction views, handing each query to one of four
 * repositories: one for the plain view and one each for rows grouped by gender, by school year,
 * and by both. Most methods first store their arguments in the logging context inherited from
 * BaseManager, then return the repository result unchanged. There is no state between calls beyond
 * the injected repositories, and no method opens a transaction. The filtering, the grouping and
 * the meaning of a null date bound are all decided by the repositories.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Interfaces.Facade;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Facade
{
    public class RefBookTransViewManager : BaseManager, IRefBookTransViewManager
    {
        /// <summary>
        /// Serves the ungrouped range query as well as the not-borrowed, creation-date and
        /// publication-year queries; each of the other three repositories serves one grouped result
        /// type.
        /// </summary>
        private readonly IRefBookTransViewRepository _refBookTransViewRepository;
        private readonly IRefBookTransViewByGenderRepository _refBookTransViewByGenderRepository;
        private readonly IRefBookTransViewBySchoolYearRepository _refBookTransViewBySchoolYearRepository;
        private readonly IRefBookTransViewBySchoolYearGenderRepository _refBookTransViewBySchoolYearGenderRepository;

        /// <summary>
        /// The repositories are stored as given and are not registered with any unit of work, since
        /// nothing here writes.
        /// </summary>
        public RefBookTransViewManager(IRefBookTransViewRepository refBookTransViewRepository, IRefBookTransViewByGenderRepository refBookTransViewByGenderRepository, IRefBookTransViewBySchoolYearRepository refBookTransViewBySchoolYearRepository, IRefBookTransViewBySchoolYearGenderRepository refBookTransViewBySchoolYearGenderRepository)
        {
            _refBookTransViewRepository = refBookTransViewRepository;
            _refBookTransViewByGenderRepository = refBookTransViewByGenderRepository;
            _refBookTransViewBySchoolYearRepository = refBookTransViewBySchoolYearRepository;
            _refBookTransViewBySchoolYearGenderRepository = refBookTransViewBySchoolYearGenderRepository;
        }

        /// <summary>
        /// Both date bounds are nullable and are passed on as they are, so the repository decides
        /// what a missing bound means. The four arguments are put into the logging context first so
        /// that later log entries carry them.
        /// </summary>
        public IEnumerable<RefBookTransView> GetForDateRangeAndLocation(DateTime? fromDate, DateTime? toDate, string libraryCode, string locnCode)
        {
            CreateLoggingContext(new Dictionary<string, object>    {   { nameof(fromDate), fromDate }, 
                                                                       { nameof(toDate), toDate },
                                                                       { nameof(libraryCode), libraryCode },
                                                                       { nameof(locnCode), locnCode } });
            var refBookTransViews = this._refBookTransViewRepository.GetForDateRangeAndLocation(fromDate, toDate, libraryCode, locnCode);

            return refBookTransViews;
        }

        /// <summary>
        /// Same arguments and logging as GetForDateRangeAndLocation, but the query goes to the
        /// gender-grouped repository and returns RefBookTransViewByGender rows.
        /// </summary>
        public IEnumerable<RefBookTransViewByGender> GetForDateRangeAndLocationByGender(DateTime? fromDate, DateTime? toDate, string libraryCode, string locnCode)
        {
            CreateLoggingContext(new Dictionary<string, object>    {   { nameof(fromDate), fromDate }, 
                                                                       { nameof(toDate), toDate },
                                                                       { nameof(libraryCode), libraryCode },
                                                                       { nameof(locnCode), locnCode } });
            var refBookTransViewByGenders = this._refBookTransViewByGenderRepository.GetForDateRangeAndLocation(fromDate, toDate, libraryCode, locnCode);

            return refBookTransViewByGenders;

        }

        /// <summary>
        /// Queries the school-year repository directly, without setting a logging context first.
        /// </summary>
        public IEnumerable<RefBookTransViewBySchoolYear> GetForDateRangeAndLocationBySchoolYear(DateTime? fromDate, DateTime? toDate, string libraryCode, string locnCode)
        {
            var refBookTransViewBySchoolYears = this._refBookTransViewBySchoolYearRepository.GetForDateRangeAndLocation(fromDate, toDate, libraryCode, locnCode);

            return refBookTransViewBySchoolYears;

        }

        /// <summary>
        /// Uses the repository grouped by school year and gender together, with the same arguments
        /// and logging as the other range queries.
        /// </summary>
        public IEnumerable<RefBookTransViewBySchoolYearGender> GetForDateRangeAndLocationBySchoolYearGender(DateTime? fromDate, DateTime? toDate, string libraryCode, string locnCode)
        {
            CreateLoggingContext(new Dictionary<string, object>    {   { nameof(fromDate), fromDate }, 
                                                                       { nameof(toDate), toDate },
                                                                       { nameof(libraryCode), libraryCode },
                                                                       { nameof(locnCode), locnCode } });
            var refBookTransViewBySchoolYearGenders = this._refBookTransViewBySchoolYearGenderRepository.GetForDateRangeAndLocation(fromDate, toDate, libraryCode, locnCode);

            return refBookTransViewBySchoolYearGenders;

        }

        /// <summary>
        /// Unlike the range queries, beforeDate is not nullable, so a cut-off date is always
        /// supplied.
        /// </summary>
        public IEnumerable<RefBookTransView> GetNotBorrowedForDateAndLocation(DateTime beforeDate, string libraryCode, string locnCode)
        {
            CreateLoggingContext(new Dictionary<string, object>    {   { nameof(beforeDate), beforeDate },
                                                                       { nameof(libraryCode), libraryCode },
                                                                       { nameof(locnCode), locnCode } });
            var refBookTransViewBySchoolYearGenders = this._refBookTransViewRepository.GetNotBorrowedForDateAndLocation(beforeDate, libraryCode, locnCode);

            return refBookTransViewBySchoolYearGenders;
        }

        /// <summary>
        /// Uses the single-name CreateLoggingContext overload, because there is only one argument
        /// to record.
        /// </summary>
        public IEnumerable<RefBookTransView> GetWhereCreationDateBefore(DateTime beforeCreationDate)
        {
            CreateLoggingContext(nameof(beforeCreationDate), beforeCreationDate);
            var refBookTransViewByGenders = this._refBookTransViewRepository.GetWhereCreationDateBefore(beforeCreationDate);

            return refBookTransViewByGenders;
        }
        /// <summary>
        /// The year is passed on unchanged; whether the comparison is strict is decided by the
        /// repository.
        /// </summary>
        public IEnumerable<RefBookTransView> GetWherePublishedYearBefore(Int32 publicationYear)
        {
            CreateLoggingContext(nameof(publicationYear), publicationYear);
            var refBookTransViewByGenders = this._refBookTransViewRepository.GetWherePublishedYearBefore(publicationYear);

            return refBookTransViewByGenders;
        }

        /// <summary>
        /// Takes no arguments, so no logging context is created before the query.
        /// </summary>
        public IEnumerable<RefBookTransView> GetWherePublishedYearIsNull()
        {
            var refBookTransViewByGenders = this._refBookTransViewRepository.GetWherePublishedYearIsNull();

            return refBookTransViewByGenders;
        }

    }
}
