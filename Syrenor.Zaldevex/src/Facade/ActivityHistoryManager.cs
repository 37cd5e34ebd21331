/*
 * Exposes activity history to callers. Date-range reads go straight to the repository, while both
 * writes run the activity history logic inside a transaction on the shared unit of work. The logic
 * is given that unit of work once, in the constructor, so it is in place before any write.
 */
using System;
using System.Collections.Generic;
using Syrenor.Zaldevex.Common.Extensions;
using static Syrenor.Zaldevex.Common.LoggingContext;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Interfaces.Facade;
using Syrenor.Zaldevex.Interfaces.Logic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Facade
{
    public class ActivityHistoryManager : BaseManager, IActivityHistoryManager
    {
        private readonly IActivityHistoryRepository _activityHistoryRepository;
        private readonly IActivityHistoryLogic _activityHistoryLogic;
        private readonly IUnitOfWork _unitOfWork;

        public ActivityHistoryManager(IActivityHistoryRepository activityHistoryRepository,
            IActivityHistoryLogic activityHistoryLogic, IUnitOfWork unitOfWork)
        {
            _activityHistoryRepository = activityHistoryRepository;
            _activityHistoryLogic = activityHistoryLogic;
            _unitOfWork = unitOfWork;

            // Runs once per manager, before any of the transactional writes below can be called.
            _activityHistoryLogic.AddRepositoriesToUnitOfWork(_unitOfWork);
        }

        /// <summary>
        /// Read outside any transaction; both dates pass through unchanged.
        /// </summary>
        public IEnumerable<ActivityHistory> GetAllForDates(DateTime fromDate, DateTime toDate) =>
            _activityHistoryRepository.GetAllForDates(fromDate, toDate);

        public void AddReportActivity(string reportName, string userName, DateTime dateRun) => _unitOfWork.DoTransaction(
            () =>
                _activityHistoryLogic.AddReportActivity(reportName, userName, dateRun));

        public long AddActivityHistory(DateTime historyDate, string description, string tableName, string operation,
            string keyValues, bool gdPr, string createdBy)
        {
            // Set from inside the transaction lambda; if the lambda never assigns it, the method
            // returns 0.
            var activityHistoryId = 0L;

            _unitOfWork.DoTransaction(
                () =>
                    activityHistoryId = _activityHistoryLogic.AddActivityHistory(historyDate, description, tableName, operation,
                        keyValues, gdPr, createdBy));

            return activityHistoryId;
        }
    }
}
