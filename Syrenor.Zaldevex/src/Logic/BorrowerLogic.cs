using System;
using System.Linq;
using Syrenor.Zaldevex.Common.Helpers;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Interfaces.Logic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Logic
{
    /// <summary>
    /// Removes a borrower for good: their reservations go, their book requests and loans are kept
    /// without them, and the removal is recorded in the activity history.
    /// </summary>
    public class BorrowerLogic : IBorrowerLogic
    {
        private readonly IBorrowerRepository _borrowerRepository;
        private readonly ITransRepository _transRepository;
        private readonly IReservationLogic _reservationLogic;
        private readonly IBookRequestLogic _bookRequestLogic;
        private readonly ITransactionProcessorLogic _transactionProcessorLogic;
        private readonly IActivityHistoryLogic _activityHistoryLogic;

        public BorrowerLogic(IBorrowerRepository borrowerRepository, ITransRepository transRepository, IReservationLogic reservationLogic,
            IBookRequestLogic bookRequestLogic, ITransactionProcessorLogic transactionProcessorLogic, IActivityHistoryLogic activityHistoryLogic)
        {
            _borrowerRepository = borrowerRepository;
            _transRepository = transRepository;
            _reservationLogic = reservationLogic;
            _bookRequestLogic = bookRequestLogic;
            _transactionProcessorLogic = transactionProcessorLogic;
            _activityHistoryLogic = activityHistoryLogic;
        }

        public void AddRepositoriesToUnitOfWork(IUnitOfWork unitOfWork)
        {
            unitOfWork.AddRepository(_borrowerRepository);
            unitOfWork.AddRepository(_transRepository);

            _reservationLogic.AddRepositoriesToUnitOfWork(unitOfWork);
            _bookRequestLogic.AddRepositoriesToUnitOfWork(unitOfWork);
            _transactionProcessorLogic.AddRepositoriesToUnitOfWork(unitOfWork);
            _activityHistoryLogic.AddRepositoriesToUnitOfWork(unitOfWork);
        }

        public bool CanRemoveBorrower(long personId)
        {
            return string.IsNullOrEmpty(CanRemoveBorrowerWithReasonWhyNot(personId));
        }

        /// <summary>
        /// Empty when the borrower can be removed. Only books still on loan (neither returned nor
        /// lost) keep a borrower (a guess: no caller names another reason).
        /// </summary>
        public string CanRemoveBorrowerWithReasonWhyNot(long personId)
        {
            var booksOnLoan = _transRepository.GetAll("PERSON_ID = @PersonId AND DateReturned IS NULL AND DateLost IS NULL",
                new DbParameter("PersonId", personId)).Count();

            return booksOnLoan == 0 ? string.Empty : booksOnLoan + " book(s) still on loan";
        }

        /// <summary>
        /// Call inside the caller's transaction, after AddRepositoriesToUnitOfWork and
        /// CanRemoveBorrower.
        /// </summary>
        public void RemoveBorrower(Borrower borrower)
        {
            _reservationLogic.RemoveAllForBorrower(borrower.PersonId);
            _bookRequestLogic.RemovePersonFromBookRequests(borrower.PersonId);
            _transactionProcessorLogic.RemovePersonFromTransactions(borrower.PersonId);

            _borrowerRepository.Delete(borrower.PersonId);

            // Only the id is kept; the entry is flagged as personal data (a guess).
            _activityHistoryLogic.AddActivityHistory(DateTime.Now, "Borrower", "Borrower", "Delete", borrower.PersonId.ToString(), true, UserHelper.GetUserName());
        }
    }
}
