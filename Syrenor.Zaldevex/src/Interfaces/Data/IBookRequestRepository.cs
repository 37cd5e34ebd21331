/*
 * Writes book requests, with reads coming from the base readable repository. Insert returns a
 * long, and Delete takes a long requestId.
 */
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Data
{
	public interface IBookRequestRepository : IBaseReadableRepository<BookRequest>, IRepository
	{
		long Insert(BookRequest bookRequest);
		void Update(BookRequest bookRequest);
		void Delete(long requestId);
	}
}
