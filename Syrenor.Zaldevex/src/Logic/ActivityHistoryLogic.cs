/*
 * Builds ActivityHistory records and inserts them through IActivityHistoryRepository. It also lets
 * facades register that repository with their own unit of work before they start a transaction.
 */
using Syrenor.Zaldevex.Interfaces.Logic;
using Syrenor.Zaldevex.Model;
using System;
using Syrenor.Zaldevex.Interfaces.Data;

namespace Syrenor.Zaldevex.Logic
{
    public class ActivityHistoryLogic : IActivityHistoryLogic
    {
        private readonly IActivityHistoryRepository _activityHistoryRepository;

        public ActivityHistoryLogic(IActivityHistoryRepository activityHistoryRepository)
        {
            _activityHistoryRepository = activityHistoryRepository;
        }

        public void AddRepositoriesToUnitOfWork(IUnitOfWork unitOfWork)
        {
            unitOfWork.AddRepository(_activityHistoryRepository);
        }

        /// <summary>
        /// Copies the arguments one-to-one into a new ActivityHistory and returns the long that
        /// Insert returns.
        /// </summary>
        public long AddActivityHistory(DateTime historyDate, string description, string tableName,
            string operation, string keyValues, bool gdPr, string createdBy)
        {

            var activity = new ActivityHistory()
            {
                HistoryDate = historyDate,
                Description = description,
                TableName = tableName,
                Operation = operation,
                KeyValues = keyValues,
                Gdpr = gdPr,
                CreatedBy = createdBy,
            };

            var result = _activityHistoryRepository.Insert(activity);
            return result;
        }

        public long AddReportActivity(string reportName, string userName, DateTime dateRun)
        {
            // A report run becomes a history row with table "Report", operation "Run", Gdpr false,
            // and the report name used as both description and key values; for example, report
            // "Stock" run by "user1" gives Description and KeyValues "Stock" and CreatedBy
            // "user1".
            return AddActivityHistory(dateRun, reportName, "Report", "Run", reportName, false, userName);
        }
    }
}
