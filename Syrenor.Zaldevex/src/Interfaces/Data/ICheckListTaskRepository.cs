/*
 * Reads return CheckListTaskViewModel, while Insert and Update take Model.CheckListTask, so reads
 * and writes use different types.
 */
using Syrenor.Zaldevex.Model;
using System.Collections.Generic;

namespace Syrenor.Zaldevex.Interfaces.Data
{
	public interface ICheckListTaskRepository : IRepository
	{
		IEnumerable<CheckListTaskViewModel> GetAll();
		IEnumerable<CheckListTaskViewModel> GetAllActive();
		CheckListTaskViewModel Get(long checkListTaskId);
		/// <summary>
		/// Insert returns a long, and Get and Delete take a long task id.
		/// </summary>
		long Insert(Model.CheckListTask task);
		void Update(Model.CheckListTask task);
		void Delete(long checkListTaskId);
	}
}
