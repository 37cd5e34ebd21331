/*
 * Manages reviews keyed by a long review id. It covers full and partial updates, comment-only
 * updates and change detection, plus date- and class-filtered listings.
 */
using Syrenor.Zaldevex.Model;
using System;
using System.Collections.Generic;

namespace Syrenor.Zaldevex.Interfaces.Data
{
	public interface IReviewRepository : IRepository
	{
		bool Exists(long reviewId);
		Review Get(long reviewId);
		/// <summary>
		/// Looks up the latest review for one ISBN and person, returned as a long.
		/// </summary>
		long GetLatestReviewId(string isbn, long personId);
		long Add(Review review);
		/// <summary>
		/// Takes the change time and the updating user from the caller and returns a long.
		/// </summary>
		long UpdateComments(long reviewId, string comments, DateTime lastUpdated, string updatedBy);
		void Update(Review review);
		void Delete(long reviewId);
		bool HasChanges(Review review);
		void UpdatePart(Review review);
		/// <summary>
		/// Both dates are nullable, and the class code further narrows the list.
		/// </summary>
		IEnumerable<Review> GetReviewsFor(DateTime? fromDate, DateTime? toDate, string clsCode);
	}
}
