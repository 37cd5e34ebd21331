using Syrenor.Zaldevex.Common.Helpers;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Interfaces.Logic;
using Syrenor.Zaldevex.Model;
using System;
using System.Linq;

namespace Syrenor.Zaldevex.Logic
{
    /// <summary>
    /// Marks checklist tasks done and undone. Doing a repeating task creates its next task, due one
    /// repeat period after it, and undoing it takes that task away again.
    /// </summary>
    public class CheckListTaskLogic : ICheckListTaskLogic
    {
        private readonly ICheckListTaskRepository _checkListTaskRepository;
        private readonly ICheckListRepeatPeriodRepository _checkListRepeatPeriodRepository;

        public CheckListTaskLogic(ICheckListTaskRepository checkListTaskRepository, ICheckListRepeatPeriodRepository checkListRepeatPeriodRepository)
        {
            _checkListTaskRepository = checkListTaskRepository;
            _checkListRepeatPeriodRepository = checkListRepeatPeriodRepository;
        }

        public void AddRepositoriesToUnitOfWork(IUnitOfWork unitOfWork)
        {
            unitOfWork.AddRepository(_checkListTaskRepository);
            unitOfWork.AddRepository(_checkListRepeatPeriodRepository);
        }

        public long Insert(CheckListTask checkListTask)
        {
            var result = _checkListTaskRepository.Insert(checkListTask);
            return result;
        }

        /// <summary>
        /// The task is completed by the current user now. A task whose repeat period is not NONE
        /// gets a new open task with OriginalTaskId pointing back at it, due the period's months
        /// and then days after its due date; a task with no due date gives one with none.
        /// </summary>
        public void DoActionTransaction(long checkListTaskId)
        {
            var userName = UserHelper.GetUserName();
            CheckListTask task = _checkListTaskRepository.Get(checkListTaskId);

            task.Complete = true;
            task.ActionedDate = DateTime.Now;
            task.ActionedBy = userName;
            task.LastUpdated = DateTime.Now;
            task.UpdatedBy = userName;
            _checkListTaskRepository.Update(task);

            // A deleted period still resolves, so the tasks that hold its code go on repeating.
            var repeatPeriod = task.RepeatPeriodCode == CheckListRepeatPeriod.RepeatPeriodNone
                ? null
                : _checkListRepeatPeriodRepository.Get(task.RepeatPeriodCode);

            if (repeatPeriod != null)
            {
                _checkListTaskRepository.Insert(new CheckListTask
                {
                    Description = task.Description,
                    FormName = task.FormName,
                    Role = task.Role,
                    RepeatPeriodCode = task.RepeatPeriodCode,
                    Gdpr = task.Gdpr,
                    DueDate = task.DueDate?.AddMonths(repeatPeriod.MonthsToAdd).AddDays(repeatPeriod.DaysToAdd),
                    OriginalTaskId = task.CheckListTaskId,
                    KeyValue = task.KeyValue,
                    DateCreated = DateTime.Now,
                    CreatedBy = userName
                });
            }
        }

        /// <summary>
        /// The task is open again, and the open tasks created from it when it was done are deleted.
        /// </summary>
        public void DoUnDoActionTransaction(long checkListTaskId)
        {
            CheckListTask task = _checkListTaskRepository.Get(checkListTaskId);

            task.Complete = false;
            task.ActionedDate = null;
            task.ActionedBy = null;
            task.LastUpdated = DateTime.Now;
            task.UpdatedBy = UserHelper.GetUserName();
            _checkListTaskRepository.Update(task);

            // Guess: a next task already done is kept, with its own history.
            var nextTasks = _checkListTaskRepository.GetAllActive().Where(x => x.OriginalTaskId == checkListTaskId).ToList();
            foreach (var nextTask in nextTasks)
            {
                _checkListTaskRepository.Delete(nextTask.CheckListTaskId);
            }
        }
    }
}
