/*
 * Handles book reviews. Lists come from view-model repositories and are passed through unchanged,
 * while writes to the review repository run inside the unit of work's DoTransaction.
 * AddReviewOrUpdateComments chooses between updating and inserting by asking for the latest review
 * id for the same ISBN and person. Both of its branches stamp audit fields with the current user
 * and time and write an activity history entry inside the same transaction. The two report methods
 * join book-read totals from the transaction manager with a review list fetched once and counted
 * in memory.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Syrenor.Zaldevex.Common.Helpers;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Interfaces.Facade;
using Syrenor.Zaldevex.Interfaces.Logic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Facade
{
    /// <inheritdoc cref="IReviewManager" />
    public class ReviewManager : BaseManager, IReviewManager
    {
        private readonly IReviewRepository reviewRepository;
        private readonly IReviewViewModelRepository reviewViewModelRepository;
        private readonly IBorrowedNotReviewedViewModelRepository borrowedNotReviewedViewModelRepository;
        /// <summary>
        /// Supplies the per-class and per-borrower totals of books read that the two report methods
        /// are built on.
        /// </summary>
        private readonly ITransactionManager transactionManager;
        private readonly IUnitOfWork unitOfWork;
        private readonly IActivityHistoryLogic activityHistoryLogic;

        /// <summary>
        /// Constructor for ReviewManager
        /// </summary>
        /// <param name="reviewRepository"></param>
        /// <param name="reviewViewModelRepository"></param>
        /// <param name="borrowedNotReviewedViewModelRepository"></param>
        /// <param name="transactionManager"></param>
        /// <param name="unitOfWork"></param>
        /// <param name="activityHistoryLogic"></param>
        public ReviewManager(IReviewRepository reviewRepository,
            IReviewViewModelRepository reviewViewModelRepository,
            IBorrowedNotReviewedViewModelRepository borrowedNotReviewedViewModelRepository,
            ITransactionManager transactionManager,
            IUnitOfWork unitOfWork, IActivityHistoryLogic activityHistoryLogic)
        {
            this.reviewRepository = reviewRepository;
            this.reviewViewModelRepository = reviewViewModelRepository;
            this.borrowedNotReviewedViewModelRepository = borrowedNotReviewedViewModelRepository;
            this.transactionManager = transactionManager;
            this.unitOfWork = unitOfWork;
            this.activityHistoryLogic = activityHistoryLogic;
        }

        /// <inheritdoc />
        public long GetLatestReviewId(string isbn, long personId)
        {
            using var logctx = CreateLoggingContext(new Dictionary<string, object>
            {
                {nameof(isbn), isbn},
                {nameof(personId), personId}
            });
            // AddReviewOrUpdateComments treats a value above 0 from this same repository call as
            // "a review already exists".
            var idx = reviewRepository.GetLatestReviewId(isbn, personId);
            return idx;
        }

        /// <inheritdoc />
        public long AddReviewOrUpdateComments(Review review)
        {
            using var logctx = CreateLoggingContext(nameof(Review), review);
            var entityId = 0L;
            // The lookup happens before any transaction opens, so the choice between update and
            // insert is made before any write.
            var latestReviewId = reviewRepository.GetLatestReviewId(review.Isbn, review.PersonId);
            // Example: if the latest id for this ISBN and person is 42, review 42's comments are
            // replaced. If the lookup returns 0, a new row is added from the passed review.
            if (latestReviewId > 0)
            {
                unitOfWork.DoTransaction(() =>
                {
                    // The audit fields are set on the caller's Review object, so the caller sees
                    // them after the call.
                    review.UpdatedBy = UserHelper.GetUserName();
                    review.LastUpdated = DateTime.Now;                
                    // Only the comments, update time and user are written to the latest row, and
                    // entityId takes whatever UpdateComments returns. LastUpdated was set two
                    // lines above, so the ?? fallback is not reached here.
                    entityId = reviewRepository.UpdateComments(latestReviewId, review.Comments, review.LastUpdated ?? DateTime.Now, review.UpdatedBy);
                    // The history text uses review.ReviewId from the passed object, not
                    // latestReviewId.
                    activityHistoryLogic.AddActivityHistory(DateTime.Now, nameof(Review), nameof(Review), "Review updated (existing record)",
                        $"{review.ReviewId}; ISBN:{review.Isbn}; Borrower:{review.BorrowerName}",
                        false, UserHelper.GetUserName());
                });
            }
            else
            {
                unitOfWork.DoTransaction(() =>
                {
                    // Stamps creation fields only; UpdatedBy and LastUpdated are left as the
                    // caller set them.
                    review.CreatedBy = UserHelper.GetUserName();
                    review.DateCreated = DateTime.Now;
                    // entityId takes the value returned by Add and is the method's result.
                    entityId = reviewRepository.Add(review);
                    activityHistoryLogic.AddActivityHistory(DateTime.Now, nameof(Review), nameof(Review), "Review added",
                        $"{review.ReviewId}; ISBN:{review.Isbn}; Borrower:{review.BorrowerName}",
                        false, UserHelper.GetUserName());
                });
            }

            return entityId;
        }
        
        /// <inheritdoc />
        public IEnumerable<ReviewViewModel> GetAllForPerson(long personId)
        {
            using var logctx = CreateLoggingContext(nameof(personId), personId);            
            var q = reviewViewModelRepository.GetForPerson(personId);
            return q;
        }

        /// <inheritdoc />
        public IEnumerable<ReviewViewModel> GetAllForIsbn(string isbn)
        {
            using var logctx = CreateLoggingContext(nameof(isbn), isbn);
            // The ISBN is passed as a parameter, not concatenated into the SQL text.
            var q = reviewViewModelRepository.GetForIsbn(isbn);
            return q;            
        }

        /// <inheritdoc />
        public IEnumerable<ReviewViewModel> GetAllSubmittedButNotApproved()
        {
            var q = reviewViewModelRepository.GetAllSubmittedButNotApproved();
            return q;
        }

        /// <inheritdoc />
        public void Delete(long reviewId)
        {
            using var logctx = CreateLoggingContext(nameof(reviewId), reviewId);
            unitOfWork.DoTransaction(() =>
            {
                reviewRepository.Delete(reviewId);
            });
        }

        /// <inheritdoc />
        public IEnumerable<ReviewViewModel> GetAllViewModels()
        {
            var q = reviewViewModelRepository.GetAll();
            return q;
        }

        /// <inheritdoc />
        public void UpdatePart(Review review)
        {
            using var logctx = CreateLoggingContext(nameof(Review), review);
            unitOfWork.DoTransaction(() =>
            {
                // Which columns change is decided by the repository. No audit fields or history
                // entry are written here, unlike AddReviewOrUpdateComments.
                reviewRepository.UpdatePart(review);
            });
        }

        /// <inheritdoc />
        public ReviewViewModel GetReviewViewModel(long reviewId)
        {
            using var logctx = CreateLoggingContext(nameof(reviewId), reviewId);
            var idx = reviewViewModelRepository.Get(reviewId);
            return idx;
        }

        /// <inheritdoc />
        public IEnumerable<BorrowedNotReviewedViewModel> GetAllBorrowedNotReviewedViewModels()
        {
            var q = borrowedNotReviewedViewModelRepository.GetAll();
            return q;
        }

        /// <inheritdoc />
        public long AddNewReview(Review review)
        {
            using var logctx = CreateLoggingContext(nameof(Review), review);
            var entityId = 0L;
            unitOfWork.DoTransaction(() =>
            {
                // Adds the review exactly as given. There is no latest-review lookup, no audit
                // stamping and no history entry, so any existing review for the same ISBN and
                // person is left alone.
                entityId = reviewRepository.Add(review);
            });
            return entityId;
        }

        /// <inheritdoc />
        public IEnumerable<BorrowedNotReviewedViewModel> GetAllBorrowedNotReviewedForPerson(long personId)
        { 
            using var logctx = CreateLoggingContext(nameof(personId), personId);
            var q= borrowedNotReviewedViewModelRepository.GetAllForPerson(personId);
            return q;
        }

        /// <inheritdoc />
        public IEnumerable<ReviewReportViewModel> GetReviewTotalsByClass(DateTime? fromDate, DateTime? toDate, string clsCode)
        {
            using var logctx = CreateLoggingContext(new Dictionary<string, object>
            {
                {nameof(fromDate), fromDate},
                {nameof(toDate), toDate},
                {nameof(clsCode), clsCode}
            });
            // One total per class. rlist is materialised with ToList so each class's count scans
            // memory rather than querying again.
            var ctotals = transactionManager.GetActiveClassTotalReadFor(fromDate, toDate, clsCode);
            var rlist = reviewRepository.GetReviewsFor(fromDate, toDate, clsCode).ToList();
            // Select is deferred, so rows are built each time the caller enumerates q. Example: a
            // class with a TotalCount of 12 and 4 approved reviews in rlist gives BooksRead 12 and
            // ReviewsApprovedCount 4. Classes missing from ctotals get no row, even if they have
            // reviews.
            var q = ctotals.Select(ct =>
            {
                var r = new ReviewReportViewModel
                {
                    ClsCode = ct.ClsCode,
                    BooksRead = ct.TotalCount,
                    ReviewsApprovedCount = rlist.Count(rr => rr.ClsCode == ct.ClsCode && rr.Approved),
                    ClsDescription = ct.Description
                };
                return r;
            });
            return q;
        }

        /// <inheritdoc />
        public IEnumerable<ReviewReportViewModel> GetReviewTotalsByPupil(DateTime? fromDate, DateTime? toDate, string clsCode)
        {
            using var logctx = CreateLoggingContext(new Dictionary<string, object>
            {
                {nameof(fromDate), fromDate},
                {nameof(toDate), toDate},
                {nameof(clsCode), clsCode}
            });
            // One total per borrower, joined to the same review query as the class report.
            var btotals = transactionManager.GetActiveBorrowerTotalReadFor(fromDate, toDate, clsCode);
            var rlist = reviewRepository.GetReviewsFor(fromDate, toDate, clsCode).ToList();
            var q        = btotals.Select(bt =>
            {
                // Approved reviews are matched by PersonId rather than class, and
                // GroupByDescription carries the borrower name, so each row stands for one pupil.
                var r = new ReviewReportViewModel
                {
                    ClsCode = bt.ClsCode,
                    BooksRead = bt.TotalCount,
                    ReviewsApprovedCount = rlist.Count(rr => rr.PersonId == bt.PersonId && rr.Approved),
                    ClsDescription = bt.Description,
                    GroupByDescription = bt.BorrowerName
                };
                return r;
            });
            return q;
        }
    }
}
