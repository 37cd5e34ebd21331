using System.Collections.Generic;
using System.Linq;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Interfaces.Facade;
using Syrenor.Zaldevex.Interfaces.Logic;
using Syrenor.Zaldevex.Model;
using Syrenor.Lib.Common.Logging.Constants;

namespace Syrenor.Zaldevex.Facade
{
    /// <summary>
    /// Facade over academic years: each write runs in one unit-of-work transaction, and delete is
    /// guarded separately by CanDelete.
    /// </summary>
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

        public bool Exists(string yearCode)
        {
            CreateLoggingContext(LogKeys.YearCode, yearCode);
            var bdYear = bdYearRepository.Get(yearCode);
            return bdYear != null;
        }

        public void Insert(BdYear bdYear)
        {
            CreateLoggingContext(LogKeys.Model, bdYear);

            // The optional history record and the year row are written in one transaction, so a
            // failure in either leaves neither stored.
            unitOfWork.DoTransaction(() =>
                {
                    // Cleared first so that, when history recording is off, the new year is stored
                    // with no link to a trans row.
                    bdYear.TransId = null;
                    // Trans must be inserted before the year so that the year's TransId can refer
                    // to it.
                    if (activityHistoryLogic.RecordEnabled)
                    {
                        activityHistoryLogic.SetActivityHistory(bdYear);
                        transRepository.Insert(bdYear.Trans);
                    }

                    bdYearRepository.Insert(bdYear);
                });
        }

        public void Update(BdYear bdYear)
        {
            CreateLoggingContext(LogKeys.Model, bdYear);

            unitOfWork.DoTransaction(() =>
                    {
                        // Unlike Insert, TransId is not cleared here, so with recording off the
                        // year keeps whatever TransId it already carries.
                        if (activityHistoryLogic.RecordEnabled)
                        {
                            activityHistoryLogic.SetActivityHistory(bdYear);
                            transRepository.Insert(bdYear.Trans);
                        }

                        bdYearRepository.Update(bdYear);
                    });
        }

        /// <summary>
        /// Both checks always run, and when both fail the ledger-entry message overwrites the class
        /// message, so only one reason is reported. An empty message means the year can be deleted.
        /// </summary>
        public bool CanDelete(string yearCode, out string message)
        {
            CreateLoggingContext(LogKeys.YearCode, yearCode);
            message = string.Empty;

            var hasBdClasses = bdClassManager.GetForYear(yearCode).Any();
            if (hasBdClasses)
                message = Resources.BdYearController.YearCannotBeDeletedBdClassExists;

            var hasTransactions = transRepository.GetAll("YearCode = @YearCode;", new DbParameter("YearCode", yearCode)).Any();
            if (hasTransactions)
                message = Resources.BdYearController.YearCannotBeDeletedYearUsedInLedgerEntries;

            var canDelete = string.IsNullOrEmpty(message);
            return canDelete;
        }

        /// <summary>
        /// Does not call CanDelete itself; callers are expected to check first.
        /// </summary>
        public void Delete(string yearCode)
        {
            CreateLoggingContext(LogKeys.YearCode, yearCode);

            unitOfWork.DoTransaction(() =>
                {
                    // The history entry is written in the same transaction as the delete, so a
                    // failed delete leaves no history entry.
                    activityHistoryLogic.SetActivityHistoryForAction(yearCode);
                    bdYearRepository.Delete(yearCode);
                });
        }
    }
} 
