/*
 * Exposes check-list task operations: reads go straight to the task repository, while writes run
 * inside the shared unit of work's transaction. Inserts and the action and un-action calls hand
 * off to the task logic object once the needed repositories are registered with the unit of work.
 * Every method except GetAll first records a logging context. The three outstanding-task queries
 * return nothing unless check lists are enabled in configuration, and they only look at active
 * tasks whose role the current user is allowed.
 */
using Syrenor.Zaldevex.Common.Helpers;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Interfaces.Facade;
using Syrenor.Zaldevex.Interfaces.Logic;
using Syrenor.Zaldevex.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Syrenor.Zaldevex.Facade
{
	public class CheckListTaskManager : BaseManager, ICheckListTaskManager
	{
		readonly ICheckListTaskRepository checkListTaskRepository;
		readonly ICheckListRepeatPeriodRepository checkListRepeatPeriodRepository;
		readonly IUnitOfWork unitOfWork;
		readonly IActivityHistoryLogic activityHistoryLogic;
		readonly ICheckListTaskLogic checkListTaskLogic;
		readonly IConfigManager configManager;

		public CheckListTaskManager(ICheckListTaskRepository checkListTaskRepository,
			ICheckListRepeatPeriodRepository checkListRepeatPeriodRepository, IUnitOfWork unitOfWork,
			IActivityHistoryLogic activityHistoryLogic, ICheckListTaskLogic checkListTaskLogic, IConfigManager configManager)
		{
			this.checkListTaskRepository = checkListTaskRepository;
			this.checkListRepeatPeriodRepository = checkListRepeatPeriodRepository;
			this.unitOfWork = unitOfWork;
			this.activityHistoryLogic = activityHistoryLogic;
			this.checkListTaskLogic = checkListTaskLogic;
			this.configManager = configManager;
		}

		#region ICheckListTask Implementation

		public IEnumerable<CheckListTaskViewModel> GetAll()
		{
			IEnumerable<CheckListTaskViewModel> result = checkListTaskRepository.GetAll();

			return result;
		}

		public CheckListTaskViewModel Get(long checkListTaskId)
		{
			CreateLoggingContext(new
			{
				checkListTaskId
			});

			CheckListTaskViewModel result = checkListTaskRepository.Get(checkListTaskId);

			return result;
		}

		public bool Exists(long checkListTaskId)
		{
			CreateLoggingContext(new
			{
				checkListTaskId
			});
			// Existence is tested by fetching the full task and checking for null.
			bool result = checkListTaskRepository.Get(checkListTaskId) != null;

			return result;
		}

		public long Insert(CheckListTask checkListTask)
		{
			CreateLoggingContext(new {checkListTask});

			// The lambda captures this local, so the id produced inside the transaction can be
			// returned after it completes.
			long result = 0;
			// The logic registers its repositories with the unit of work before the transaction
			// starts, so the insert runs within it.
			checkListTaskLogic.AddRepositoriesToUnitOfWork(unitOfWork);
			unitOfWork.DoTransaction(() =>
			{
				result = checkListTaskLogic.Insert(checkListTask);
			});

			return result;
		}

		public void Update(CheckListTask checkListTask)
		{
			CreateLoggingContext(new {checkListTask});

			unitOfWork.DoTransaction(() => { checkListTaskRepository.Update(checkListTask); });
		}

		public bool CanDelete(long checkListTaskId, out string message)
		{
			CreateLoggingContext(new
			{
				checkListTaskId
			});

			// Deletion is always allowed, and the message is always empty.
			message = string.Empty;

			return true;
		}

		public void Delete(long checkListTaskId)
		{
			CreateLoggingContext(new
			{
				checkListTaskId
			});
			unitOfWork.DoTransaction(() => { checkListTaskRepository.Delete(checkListTaskId); });
		}

		public void DoAction(long checkListTaskId)
		{
			CreateLoggingContext(new { checkListTaskId });

			// Both repositories are registered before the transaction so that the logic's work on
			// tasks and repeat periods takes part in it.
			unitOfWork.AddRepository(checkListTaskRepository);
			unitOfWork.AddRepository(checkListRepeatPeriodRepository);
			unitOfWork.DoTransaction(() => checkListTaskLogic.DoActionTransaction(checkListTaskId));
		}

		public void DoUnAction(long checkListTaskId)
		{
			CreateLoggingContext(new { checkListTaskId });

			unitOfWork.AddRepository(checkListTaskRepository);
			unitOfWork.AddRepository(checkListRepeatPeriodRepository);
			unitOfWork.DoTransaction(() => checkListTaskLogic.DoUnDoActionTransaction(checkListTaskId));
		}

		public bool HasOutstandingTasks()
		{
			if (!configManager.UseCheckLists()) return false;

			// Outstanding means the task has never been actioned and has a due date.
			IEnumerable<CheckListTaskViewModel> checkListTasks = checkListTaskRepository.GetAllActive()
				.Where(x => UserHelper.IsRoleAllowed(x.Role))
				.Where(x => x.LastActionedDate == null && x.DueDate != null);

			return checkListTasks.Any();
		}

		public bool HasNonDateRelatedTasks()
		{
			if (!configManager.UseCheckLists()) return false;

			// This filter is the complement of HasOutstandingTasks among unactioned tasks: it
			// keeps only those with no due date.
			IEnumerable<CheckListTaskViewModel> checkListTasks = checkListTaskRepository.GetAllActive()
				.Where(x => UserHelper.IsRoleAllowed(x.Role))
				.Where(x => x.LastActionedDate == null && x.DueDate == null);

			return checkListTasks.Any();
		}

		public CheckListTaskViewModel GetFirstOutstandingTaskForFormName(string formName)
		{
			if (!configManager.UseCheckLists()) return null;

			// Only date parts are compared against the local clock, so a task due later today
			// still counts. Given unactioned tasks due yesterday and today, the ordering returns
			// yesterday's. The result is null when none match.
			return checkListTaskRepository.GetAllActive().Where(x =>
								UserHelper.IsRoleAllowed(x.Role) && x.FormName == formName && x.LastActionedDate == null &&
								x.DueDate != null && x.DueDate.Value.Date <= DateTime.Now.Date)
				.OrderBy(x => x.DueDate)
				.FirstOrDefault();
		}

		#endregion
	}
}
