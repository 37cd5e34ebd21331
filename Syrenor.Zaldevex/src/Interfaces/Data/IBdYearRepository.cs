/*
 * Manages year records keyed by a string year code. The same kind of code appears as the yearCode
 * filter in IOverdueBooksViewRepository.
 */
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Data
{
	public interface IBdYearRepository : IRepository
	{
		IEnumerable<BdYear> GetAll();
		BdYear Get(string yearCode);
		void Insert(BdYear bdYear);
		void Update(BdYear bdYear);
		void Delete(string yearCode);
	}
}
