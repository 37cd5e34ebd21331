/*
 * Reads, checks and writes BdYear records keyed by year code, and opens a logging context with the
 * year code or the model before each call except GetAll. Every write runs inside
 * unitOfWork.DoTransaction together with an activity-history entry. That entry records the action
 * name, the year code and the current user name. CanDelete is meant to run before Delete. It
 * refuses when bdClassManager returns classes for the year or transRepository finds ledger
 * transactions that use it. Delete itself makes no such check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrenor.Zaldevex.Common.Helpers;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Interfaces.Facade;
using Syrenor.Zaldevex.Interfaces.Logic;
using Syrenor.Zaldevex.Model;
using Syrenor.Lib.Common.Logging.Constants;

namespace Syrenor.Zaldevex.Facade
{
    public class BdYearManager : BaseManager, IBdYearManager
    {
        private readonly IBdYearRepository bdYearRepository;
        private readonly IBdClassManager bdClassManager;
        private readonly IActivityHistoryLogic activityHistoryLogic;
        private readonly IUnitOfWork unitOfWork;
        private readonly ITransRepository transRepository;

        public BdYearManager(IBdYearRepository bdYearRepository, IBdClassManager bdClassManager, IActivityHistoryLogic activityHistoryLogic, IUnitOfWork unitOfWork, ITransRepository transRepository)
        {
            this.bdYearRepository = bdYearRepository;
            this.bdClassManager = bdClassManager;
            this.activityHistoryLogic = activityHistoryLogic;
            this.unitOfWork = unitOfWork;
            this.transRepository = transRepository;
        }

        public IEnumerable<BdYear> GetAll()
        {
            var bdYears = bdYearRepository.GetAll();
            return bdYears;
        }

        public BdYear Get(string yearCode)
        {
            CreateLoggingContext(LogKeys.YearCode, yearCode);
            var bdYear = bdYearRepository.Get(yearCode);
            return bdYear;
        }

        /// <summary>
        /// Does the same lookup as Get and reports only whether a row came back.
        /// </summary>
        public bool Exists(string yearCode)
        {
            CreateLoggingContext(LogKeys.YearCode, yearCode);
            var bdYear = bdYearRepository.Get(yearCode);
            return bdYear != null;
        }

        public void Insert(BdYear bdYear)
        {
            CreateLoggingContext(LogKeys.Model, bdYear);

            // The history record and the year row are written in one transaction, so a failure in
            // either leaves neither stored.
            unitOfWork.DoTransaction(() =>
                {
                    activityHistoryLogic.AddActivityHistory(DateTime.Now, "BdYear", "BdYear", "Insert", bdYear.YearCode, false, UserHelper.GetUserName());

                    bdYearRepository.Insert(bdYear);
                });
        }

        public void Update(BdYear bdYear)
        {
            CreateLoggingContext(LogKeys.Model, bdYear);

            // Same pairing as Insert, with "Update" as the action: the history entry is written
            // first, then the row, both in one transaction.
            unitOfWork.DoTransaction(() =>
                    {
                        activityHistoryLogic.AddActivityHistory(DateTime.Now, "BdYear", "BdYear", "Update", bdYear.YearCode, false, UserHelper.GetUserName());

                        bdYearRepository.Update(bdYear);
                    });
        }

        /// <summary>
        /// message stays empty when deletion is allowed. Both checks always run, and when both fail
        /// the ledger-entry message overwrites the class message, so only one reason is reported.
        /// </summary>
        public bool CanDelete(string yearCode, out string message)
        {
            CreateLoggingContext(LogKeys.YearCode, yearCode);
            message = string.Empty;

            // Any class at all for the year blocks deletion; the count does not matter.
            var hasBdClasses = bdClassManager.GetForYear(yearCode).Any();
            if (hasBdClasses)
                message = Resources.BdYearController.YearCannotBeDeletedBdClassExists;

            // The filter is a raw where-clause, and the year code is bound as the @YearCode
            // parameter rather than joined into the SQL text.
            var hasTransactions = transRepository.GetAll("YEAR_CODE = @YearCode", new DbParameter("YearCode", yearCode)).Any();
            if (hasTransactions)
                message = Resources.BdYearController.YearCannotBeDeletedYearUsedInLedgerEntries;

            // The result comes only from whether either check set a message.
            var canDelete = string.IsNullOrEmpty(message);
            return canDelete;
        }

        public void Delete(string yearCode)
        {
            CreateLoggingContext(LogKeys.YearCode, yearCode);

            // Nothing here calls CanDelete, so the repository delete runs even when classes or
            // ledger entries still refer to the year. Callers have to check first.
            unitOfWork.DoTransaction(() =>
                {
                    activityHistoryLogic.AddActivityHistory(DateTime.Now, "BdYear", "BdYear", "Delete", yearCode, false, UserHelper.GetUserName());
                    bdYearRepository.Delete(yearCode);
                });
        }
    }
} 
