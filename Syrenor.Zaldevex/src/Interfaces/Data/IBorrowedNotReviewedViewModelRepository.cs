/*
 * Read-only lists of rows for books that were borrowed but not reviewed, either for everyone or
 * for one person id.
 */
using Syrenor.Zaldevex.Model;
using System.Collections.Generic;

namespace Syrenor.Zaldevex.Interfaces.Data
{
	public interface IBorrowedNotReviewedViewModelRepository : IRepository
	{
		IEnumerable<BorrowedNotReviewedViewModel> GetAll();
		IEnumerable<BorrowedNotReviewedViewModel> GetAllForPerson(long personId);
	}
}
