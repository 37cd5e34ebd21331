/*
 * Declares logging of activity history and report runs, each returning a long id. A hook adds its
 * repositories to a unit of work the caller supplies.
 */
using System;
using Syrenor.Zaldevex.Interfaces.Data;

namespace Syrenor.Zaldevex.Interfaces.Logic
{
    public interface IActivityHistoryLogic
    {
        void AddRepositoriesToUnitOfWork(IUnitOfWork unitOfWork);
        /// <summary>
        /// Takes the table, operation and key values of the change plus a gdPr flag and the
        /// creating user.
        /// </summary>
        long AddActivityHistory(DateTime historyDate, string description, string tableName, string operation,
            string keyValues,
            bool gdPr, string createdBy);
        long AddReportActivity(string reportName, string userName, DateTime dateRun);
    }
}
