/*
 * Creates, reads, updates and deletes checklist repeat periods keyed by a string repeat-period
 * code. It also offers a listing limited to active periods.
 */
using Syrenor.Zaldevex.Model;
using System.Collections.Generic;

namespace Syrenor.Zaldevex.Interfaces.Data
{
	public interface ICheckListRepeatPeriodRepository : IRepository
	{
		IEnumerable<CheckListRepeatPeriod> GetAll();
		/// <summary>
		/// Narrows GetAll to the periods marked active.
		/// </summary>
		IEnumerable<CheckListRepeatPeriod> GetAllActive();
		CheckListRepeatPeriod Get(string repeatPeriodCode);
		void Insert(CheckListRepeatPeriod checkListRepeatPeriod);
		void Update(CheckListRepeatPeriod checkListRepeatPeriod);
		void Delete(string repeatPeriodCode);
	}
}
