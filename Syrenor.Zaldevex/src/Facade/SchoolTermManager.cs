/*
 * Maintains school terms. Reads pass straight to the term repository, and insert, update and
 * delete each run inside a unit-of-work transaction. Insert and update also write an activity
 * history entry in that same transaction, recording the term's id, description and dates along
 * with the current user; delete writes none. GetForDate leaves the choice of term for a given date
 * to the repository.
 */
using System;
using System.Collections.Generic;
using Syrenor.Zaldevex.Common.Helpers;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Interfaces.Facade;
using Syrenor.Zaldevex.Interfaces.Logic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Facade
{
    /// <inheritdoc cref="ISchoolTermManager" />
    public class SchoolTermManager : BaseManager, ISchoolTermManager
    {
        private readonly ISchoolTermRepository schoolTermRepository;
        private readonly IUnitOfWork unitOfWork;
        private readonly IActivityHistoryLogic activityHistoryLogic;

        /// <summary>
        /// Constructor for SchoolTermManager
        /// </summary>
        /// <param name="schoolTermRepository"></param>
        /// <param name="unitOfWork"></param>
        /// <param name="activityHistoryLogic"></param>
        public SchoolTermManager( 
            ISchoolTermRepository schoolTermRepository, 
            IUnitOfWork unitOfWork,
            IActivityHistoryLogic activityHistoryLogic)
        {
            this.schoolTermRepository = schoolTermRepository;
            this.unitOfWork = unitOfWork;
            this.activityHistoryLogic = activityHistoryLogic;
        }

        /// <inheritdoc />
        public IEnumerable<SchoolTerm> GetAll()
        {
            var q = schoolTermRepository.GetAll();
            return q;
        }

        /// <inheritdoc />
        public SchoolTerm Get(long schoolTermId)
        {
            using var logctx = CreateLoggingContext(nameof(schoolTermId), schoolTermId);
            var q = schoolTermRepository.Get(schoolTermId);
            return q;
        }

        /// <inheritdoc />
        public long Insert(SchoolTerm schoolTerm)
        {
            using var logctx = CreateLoggingContext(nameof(schoolTerm), schoolTerm);
            var id = 0L;
            unitOfWork.DoTransaction(() =>
            {
                // id is returned to the caller, while the history text below reads SchoolTermId
                // from the passed object.
                id = schoolTermRepository.Insert(schoolTerm);

                // Runs inside the same DoTransaction call as the insert. Here the title is the
                // second argument, with the entity and action names after it.
                activityHistoryLogic.AddActivityHistory(DateTime.Now, "School Term added", nameof(SchoolTerm), nameof(Insert), 
                    $"SchoolTermId:{schoolTerm.SchoolTermId}; Description:{schoolTerm.Description}; " + 
                    $"FromDate:{schoolTerm.DateFrom}; ToDate:{schoolTerm.DateTo}",
                    false, UserHelper.GetUserName());
            });
            return id;
        }

        /// <inheritdoc />
        public void Update(SchoolTerm schoolTerm)
        {
            using var logctx = CreateLoggingContext(nameof(schoolTerm), schoolTerm);
            unitOfWork.DoTransaction(() =>
            {
                // The whole term object is handed to the repository. The history entry then
                // records the values as passed.
                schoolTermRepository.Update(schoolTerm);

                activityHistoryLogic.AddActivityHistory(DateTime.Now, "School Term updated", nameof(SchoolTerm), nameof(Update), 
                    $"SchoolTermId:{schoolTerm.SchoolTermId}; Description:{schoolTerm.Description}; " + 
                    $"FromDate:{schoolTerm.DateFrom}; ToDate:{schoolTerm.DateTo}",
                    false, UserHelper.GetUserName());
            });            
        }

        /// <inheritdoc />
        public void Delete(long schoolTermId)
        {
            using var logctx = CreateLoggingContext(nameof(schoolTermId), schoolTermId);
            unitOfWork.DoTransaction(() =>
            {
                // No history entry is written for deletes.
                schoolTermRepository.Delete(schoolTermId);
            });            
        }

        /// <inheritdoc />
        public SchoolTerm GetForDate(DateTime date)
        {
            using var logctx = CreateLoggingContext(nameof(date), date);
            // Which term matches a date, and what is returned when none does, is left to the
            // repository.
            return schoolTermRepository.GetForDate(date);
        }

        /// <inheritdoc />
        public bool CanDelete(long schoolTermId, out string message)
        {
            using var logctx = CreateLoggingContext(nameof(schoolTermId), schoolTermId);
            // Every id is reported as deletable with an empty message; the term is not looked up.
            message = string.Empty;
            return true;
        }
    }
}
