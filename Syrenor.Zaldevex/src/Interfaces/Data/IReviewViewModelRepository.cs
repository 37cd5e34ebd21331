/*
 * Read-only review view models, fetched all at once, by review id, by person, by ISBN, or as those
 * submitted but not approved.
 */
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Data
{
	public interface IReviewViewModelRepository : IBaseReadableRepository<ReviewViewModel>, IRepository
	{
		IEnumerable<ReviewViewModel> GetAll();
		ReviewViewModel Get(long reviewId);
		IEnumerable<ReviewViewModel> GetForPerson(long personId);
		IEnumerable<ReviewViewModel> GetForIsbn(string isbn);
		/// <summary>
		/// Selects the reviews whose submitted and approved states differ.
		/// </summary>
		IEnumerable<ReviewViewModel> GetAllSubmittedButNotApproved();
	}
}
