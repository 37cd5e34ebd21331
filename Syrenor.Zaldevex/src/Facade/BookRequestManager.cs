/*
 * Lists, adds, updates and deletes book requests. Reads go straight to the repositories using
 * HardcodedSql statements and open no logging context; the summary-view repository supplies the
 * popular list. Each write first registers bookRequestRepository with unitOfWork and then runs one
 * repository call inside DoTransaction.
 */
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Interfaces.Facade;
using Syrenor.Zaldevex.Model;
using System.Collections.Generic;

namespace Syrenor.Zaldevex.Facade
{
    public class BookRequestManager : IBookRequestManager
    {
        private readonly IBookRequestRepository bookRequestRepository;
        private readonly IBookRequestSummaryViewRepository bookRequestSummaryViewRepository;
        private readonly IUnitOfWork unitOfWork;

        public BookRequestManager(IBookRequestRepository bookRequestRepository, IBookRequestSummaryViewRepository bookRequestSummaryViewRepository, IUnitOfWork unitOfWork)
        {
            this.bookRequestRepository = bookRequestRepository;
            this.bookRequestSummaryViewRepository = bookRequestSummaryViewRepository;
            this.unitOfWork = unitOfWork;
        }

        public IEnumerable<BookRequest> GetLatest()
        {
            var bookRequests = bookRequestRepository.GetAll(HardcodedSql.BookRequestSelectAll);
            return bookRequests;
        }

        public IEnumerable<BookRequestSummaryView> GetLatestPopular()
        {
            var booksCoveredInSummaryPage = bookRequestSummaryViewRepository.GetAll(HardcodedSql.BookRequestSelectAll);
            return booksCoveredInSummaryPage;
        }

        /// <summary>
        /// The new id is assigned inside the lambda and read after DoTransaction returns. It is
        /// still 0 if the action never runs.
        /// </summary>
        public long AddBookRequest(BookRequest bookRequest)
        {
            var bookRequestId = 0L;
            // Registration happens on every call, before the transaction starts, so the repository
            // takes part in that unit of work.
            unitOfWork.AddRepository(bookRequestRepository);
            unitOfWork.DoTransaction(() => { bookRequestId = bookRequestRepository.Insert(bookRequest); });
            return bookRequestId;
        }
        public IEnumerable<BookRequest> GetFulfilled()
        {
            var bookRequests = bookRequestRepository.GetAll(HardcodedSql.BookRequestSelectAllFulfilled);
            return bookRequests;
        }

        public void UpdateBookRequest(BookRequest bookRequest)
        {
            // Same register-then-transact order as AddBookRequest, with nothing returned.
            unitOfWork.AddRepository(bookRequestRepository);
            unitOfWork.DoTransaction(() => { bookRequestRepository.Update(bookRequest); });
        }

        public void DeleteBookRequest(long bookRequestId)
        {
            unitOfWork.AddRepository(bookRequestRepository);
            unitOfWork.DoTransaction(() => { bookRequestRepository.Delete(bookRequestId); });
        }

        public bool BookRequestExists(string isbn, long personId)
        {
            // Matches on both the ISBN and the person id, so a request for the same ISBN by a
            // different person does not count as existing.
            var bookRequest = bookRequestRepository.Get(HardcodedSql.BookRequestSelectByIsbnAndPersonId, new DbParameter("Isbn", isbn), new DbParameter("PersonId", personId));
            var bookRequestExists = bookRequest != null;
            return bookRequestExists;
        }
    }
} 
