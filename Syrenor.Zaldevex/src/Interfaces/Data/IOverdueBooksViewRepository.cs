/*
 * Read-only overdue-book rows, filtered by a minimum number of days overdue or fetched for one
 * person.
 */
using Syrenor.Zaldevex.Model;
using System.Collections.Generic;
namespace Syrenor.Zaldevex.Interfaces.Data
{
	public interface IOverdueBooksViewRepository
	{
		/// <summary>
		/// This overload adds name, class and year filters to the days-overdue threshold.
		/// </summary>
		IEnumerable<OverdueBooksView> GetOverdueBooks(int daysOverdueOrMore, string name, string clsCode, string yearCode);
		IEnumerable<OverdueBooksView> GetOverdueBooks(int daysOverdueOrMore);
		IEnumerable<OverdueBooksView> GetOverdueBooksForPerson(long personId);
	}
}
