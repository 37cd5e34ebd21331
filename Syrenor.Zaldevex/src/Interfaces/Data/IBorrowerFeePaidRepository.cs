/*
 * Writes take BorrowerFeePaid records, while the readable base is typed on
 * BorrowerFeePaidViewModel. Reads and writes therefore use different model types.
 */
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Data
{
	public interface IBorrowerFeePaidRepository : IRepository, IBaseReadableRepository<BorrowerFeePaidViewModel>
	{
		long Insert(BorrowerFeePaid borrowerFeePaid);
		void Update(BorrowerFeePaid borrowerFeePaid);
		void Delete(long borrowerFeePaidId);
	}
}
