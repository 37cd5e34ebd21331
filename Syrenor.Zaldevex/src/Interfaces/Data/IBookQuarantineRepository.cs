/*
 * Adds and updates quarantine records, with reads coming from the base readable repository. Insert
 * returns a long, and there is no delete.
 */
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Data
{
	public interface IBookQuarantineRepository : IBaseReadableRepository<BookQuarantine>, IRepository
	{
		long Insert(BookQuarantine bookQuarantine);
		void Update(BookQuarantine bookQuarantine);
	}
}
