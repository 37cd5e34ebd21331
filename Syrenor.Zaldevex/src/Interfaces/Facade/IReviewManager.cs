/*
 * Declares the facade for book reviews keyed by ISBN and person. It covers adding or updating
 * reviews and approval listing. It also lists items borrowed but not reviewed, and gives review
 * totals for reports.
 */
using System;
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Facade
{
    /// <summary>
    /// Review ids here are longs, the same type GetLatestReviewId, AddNewReview and
    /// AddReviewOrUpdateComments return.
    /// </summary>
    public interface IReviewManager
    {
        long GetLatestReviewId(string isbn, long personId);
        /// <summary>
        /// AddReviewOrUpdateComments and AddNewReview both take a Review and return a long, while
        /// UpdatePart takes a Review and returns nothing.
        /// </summary>
        long AddReviewOrUpdateComments(Review review);
      
       
        IEnumerable<ReviewViewModel> GetAllForPerson(long personId);
        IEnumerable<ReviewViewModel> GetAllForIsbn(string isbn);
        IEnumerable<ReviewViewModel> GetAllSubmittedButNotApproved();
        void Delete(long reviewId);
        IEnumerable<ReviewViewModel> GetAllViewModels();

     
        void UpdatePart(Review review);

        ReviewViewModel GetReviewViewModel(long reviewId);

        IEnumerable<BorrowedNotReviewedViewModel> GetAllBorrowedNotReviewedViewModels();

        long AddNewReview(Review review);

        IEnumerable<BorrowedNotReviewedViewModel> GetAllBorrowedNotReviewedForPerson(long personId);

        /// <summary>
        /// Totals by class or by pupil for a class code; both dates are nullable, so a caller may
        /// pass null for either bound.
        /// </summary>
        IEnumerable<ReviewReportViewModel> GetReviewTotalsByClass(DateTime? fromDate, DateTime? toDate, string clsCode);
        IEnumerable<ReviewReportViewModel> GetReviewTotalsByPupil(DateTime? fromDate, DateTime? toDate, string clsCode);
    }
}
