/*
 * Maintains checklist repeat-period codes. Reads go straight to the repository. Insert, Update and
 * Delete each write the change and then an activity-history entry inside one DoTransaction,
 * stamped with local DateTime.Now and the current user name from UserHelper. CanDelete looks for
 * checklist tasks that use the code, and Delete performs no such check itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrenor.Zaldevex.Common.Helpers;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Interfaces.Facade;
using Syrenor.Zaldevex.Interfaces.Logic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Facade
{
    public class CheckListRepeatPeriodManager : BaseManager, ICheckListRepeatPeriodManager
    {
        private readonly ICheckListRepeatPeriodRepository _checkListRepeatPeriodRepository;
        private readonly ICheckListTaskRepository _checkListTaskRepository;
        private readonly IActivityHistoryLogic _activityHistoryLogic;
        private readonly IUnitOfWork _unitOfWork;

        public CheckListRepeatPeriodManager(ICheckListRepeatPeriodRepository checkListRepeatPeriodRepository
            , ICheckListTaskRepository checkListTaskRepository, IActivityHistoryLogic activityHistoryLogic,
            IUnitOfWork unitOfWork)
        {
            _checkListRepeatPeriodRepository = checkListRepeatPeriodRepository;
            _checkListTaskRepository = checkListTaskRepository;
            _activityHistoryLogic = activityHistoryLogic;
            _unitOfWork = unitOfWork;

            // The repository and the history logic's are enlisted here, so each change and its
            // history entry are written in the transaction DoTransaction opens.
            _unitOfWork.AddRepository(_checkListRepeatPeriodRepository);
            _activityHistoryLogic.AddRepositoriesToUnitOfWork(_unitOfWork);
        }

        public IEnumerable<CheckListRepeatPeriod> GetAll()
        {
            var repeatPeriodCodes = _checkListRepeatPeriodRepository.GetAll();
            return repeatPeriodCodes;
        }

        public CheckListRepeatPeriod Get(string repeatPeriodCode)
        {
            CreateLoggingContext(nameof(repeatPeriodCode), repeatPeriodCode);
            var repeatPeriodCodes = _checkListRepeatPeriodRepository.Get(repeatPeriodCode);
            return repeatPeriodCodes;
        }

        /// <summary>
        /// Reuses Get and tests for null, so it fetches the whole record just to answer yes or no.
        /// </summary>
        public bool Exists(string repeatPeriodCode)
        {
            CreateLoggingContext(nameof(repeatPeriodCode), repeatPeriodCode);
            var exists = _checkListRepeatPeriodRepository.Get(repeatPeriodCode) != null;
            return exists;
        }

        public void Insert(CheckListRepeatPeriod checkListRepeatPeriod)
        {
            CreateLoggingContext(nameof(checkListRepeatPeriod), checkListRepeatPeriod);
            _unitOfWork.DoTransaction(() =>
            {
                _checkListRepeatPeriodRepository.Insert(checkListRepeatPeriod);
                // The history entry records the table name twice as literals, the action verb, the
                // period code as the key, false and the user. It is written after the insert, so
                // both are in the same transaction.
                _activityHistoryLogic.AddActivityHistory(DateTime.Now, "CheckListRepeatPeriod", "CheckListRepeatPeriod", "Insert", checkListRepeatPeriod.RepeatPeriodCode, false, UserHelper.GetUserName());
            });
        }

        public void Update(CheckListRepeatPeriod checkListRepeatPeriod)
        {
            CreateLoggingContext(nameof(checkListRepeatPeriod), checkListRepeatPeriod);
            _unitOfWork.DoTransaction(() =>
            {
                _checkListRepeatPeriodRepository.Update(checkListRepeatPeriod);
                // Same pattern as Insert, with the action "Update" and the record's own code as
                // the key.
                _activityHistoryLogic.AddActivityHistory(DateTime.Now, "CheckListRepeatPeriod", "CheckListRepeatPeriod", "Update", checkListRepeatPeriod.RepeatPeriodCode, false, UserHelper.GetUserName());
            });
        }

        public bool CanDelete(string repeatPeriodCode, out string message)
        {
            CreateLoggingContext(nameof(repeatPeriodCode), repeatPeriodCode);
            message = string.Empty;
            // Loads every checklist task and filters in memory using case-sensitive string
            // equality. The local is true when some task uses the code, and that blocks deletion.
            // For example, one matching task sets the message, and the method returns false.
            var deletable= _checkListTaskRepository.GetAll().Any(x => x.RepeatPeriodCode == repeatPeriodCode);
            if (deletable) message = $@"There are check list tasks using this repeat period code";
            var isClean = string.IsNullOrEmpty(message);
            return isClean;
        }

        public void Delete(string repeatPeriodCode)
        {
            CreateLoggingContext(nameof(repeatPeriodCode), repeatPeriodCode);
            // Only the code is available here, so the history key is the code passed in, written
            // after the delete in the same transaction.
            _unitOfWork.DoTransaction(() =>
            {
                _checkListRepeatPeriodRepository.Delete(repeatPeriodCode);
                _activityHistoryLogic.AddActivityHistory(DateTime.Now, "CheckListRepeatPeriod", "CheckListRepeatPeriod", "Delete", repeatPeriodCode, false, UserHelper.GetUserName());
            });
        }
    }
}
