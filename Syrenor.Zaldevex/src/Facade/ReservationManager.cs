/*
 * Serves a borrower's reservations: it lists them, makes and removes them, and answers whether a
 * pupil already holds one for an ISBN. Reads go straight to the reservation repository, and the
 * two borrower lists are sorted by reservation start date and then by TrnId. Writes first add a
 * repository to the shared unit of work and then run inside DoTransaction. Removals go through the
 * reservation logic. An id that no longer resolves to a stored reservation is skipped without
 * error. HasReservation builds on the outstanding list, so it depends on the TrnId convention set
 * when a reservation is made.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Interfaces.Facade;
using Syrenor.Zaldevex.Interfaces.Logic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Facade
{
    /// <inheritdoc cref="IReservationManager" />
    public class ReservationManager : BaseManager, IReservationManager
    {        
        private readonly IReservationRepository reservationRepository;
        private readonly IBorrowerRepository borrowerRepository;        
        /// <summary>
        /// Shared with the other facades' transactions. Each write method here adds a repository to
        /// it before calling DoTransaction.
        /// </summary>
        private readonly IUnitOfWork unitOfWork;
        private readonly IActivityHistoryLogic activityHistoryLogic;
        private readonly IReservationLogic reservationLogic;

        /// <summary>
        /// Constructor for ReservationManager
        /// </summary>
        /// <param name="reservationRepository"></param>
        /// <param name="borrowerRepository"></param>
        /// <param name="unitOfWork"></param>
        /// <param name="activityHistoryLogic"></param>
        /// <param name="reservationLogic"></param>
        public ReservationManager(IReservationRepository reservationRepository,
            IBorrowerRepository borrowerRepository,
            IUnitOfWork unitOfWork,
            IActivityHistoryLogic activityHistoryLogic,
            IReservationLogic reservationLogic)
        {
            this.reservationRepository = reservationRepository;
            this.borrowerRepository = borrowerRepository;
            this.unitOfWork = unitOfWork;
            this.activityHistoryLogic = activityHistoryLogic;
            this.reservationLogic = reservationLogic;
        }

        /// <inheritdoc />
        public IEnumerable<ReservationView> GetAllForBorrowerOutstanding(long personId)
        {
            // The logging context is disposed when the method returns, and the Where/OrderBy chain
            // only runs later, when the caller enumerates the result.
            using var logctx = CreateLoggingContext(nameof(personId), personId);
            // Only reservations no loan has taken up yet are kept (a TrnId of null or 0).
            var q = reservationRepository.GetForBorrower(personId)
                .Where(r => r.TrnId.GetValueOrDefault() == 0)
                .OrderBy(r => r.ReserveStartDate)
                .ThenBy(r => r.TrnId);
            // When two rows share a start date, TrnId decides the order. In this filtered list
            // that only puts rows with a null TrnId ahead of rows with 0, because the default
            // comparer for nullable values sorts null first.
            return q;
        }

        /// <inheritdoc />
        public IEnumerable<ReservationView> GetAllForBorrower(long personId)
        {
            using var logctx = CreateLoggingContext(nameof(personId), personId);
            // Same ordering as the outstanding list but with no filter, so taken-up
            // reservations are included.
            var q = reservationRepository.GetForBorrower(personId)
                .OrderBy(r => r.ReserveStartDate)
                .ThenBy(r => r.TrnId);
            // The result is a deferred LINQ query, so sorting is repeated each time the caller
            // enumerates it.
            return q;
        }

        /// <inheritdoc />
        public void RemoveReservation(long resId)
        {
            using var logctx = CreateLoggingContext(nameof(RemoveReservation), resId);
            // Runs before DoTransaction, so whatever the logic adds to the unit of work is in
            // place when the transaction starts.
            reservationLogic.AddRepositoriesToUnitOfWork(unitOfWork);
            unitOfWork.DoTransaction(() =>
            {
                // Looking the row up first turns an unknown resId into a no-op. When a row is
                // found, the logic receives the stored ResId.
                var oldReservation = reservationRepository.Get(resId);
                if (null != oldReservation)
                {
                    reservationLogic.RemoveReservation(oldReservation.ResId);                    
                }                
            });
        }

        /// <inheritdoc />
        public long MakeReservation(long pupilId, string isbn)
        {
            using var logctx = CreateLoggingContext(new Dictionary<string, object>
            {
                {nameof(pupilId), pupilId},
                {nameof(isbn), isbn}
            });
            // Assigned inside the transaction lambda through the closure, so the new id can be
            // returned after DoTransaction finishes.
            long resId = 0;
            // The borrower is checked before any repository is added or any transaction opened, so
            // an unknown id throws and nothing is written.
            var pupil = borrowerRepository.Get(pupilId);
            if (pupil == null)
            {
                throw new ArgumentOutOfRangeException("personId", "Not a valid borrower id");
            }

            // Only the reservation repository is added, because the insert is the only write.
            unitOfWork.AddRepository(reservationRepository);
            unitOfWork.DoTransaction(() =>
            {
                // A new reservation gets TrnId 0, which the outstanding filter counts as not yet
                // taken up by a loan. It therefore appears at once in GetAllForBorrowerOutstanding
                // and makes HasReservation return true for the same ISBN.
                resId = reservationRepository.Insert(new Reservation
                {
                    PersonId = pupilId,
                    Isbn = isbn,
                    ReserveStartDate = DateTime.Now,
                    TrnId = 0,
                    CreatedBy = "System",
                    DateCreated = DateTime.Now
                });
            });

            return resId;
        }

        /// <inheritdoc />
        public bool HasReservation(long pupilId, string isbn)
        {
            using var logctx = CreateLoggingContext(new Dictionary<string, object>
            {
                {nameof(pupilId), pupilId},
                {nameof(isbn), isbn}
            });
            // Only outstanding reservations count, so a pupil whose reservation for this ISBN a
            // loan has taken up can reserve it again.
            var idxMatch = GetAllForBorrowerOutstanding(pupilId)
                .Any(r => r.Isbn == isbn);
            // Any stops at the first match. The ISBN check uses ordinal string equality, so
            // "978-1" and "9781" count as different books.
            return idxMatch;
        }

        /// <inheritdoc />
        public IEnumerable<ReservationView> GetAllForIsbn(string isbn)
        {
            using var logctx = CreateLoggingContext(nameof(isbn), isbn);
            var q = reservationRepository.GetAllForIsbn(isbn);
            return q;
        }

        /// <inheritdoc />
        public IEnumerable<ReservationView> GetAllForIsbnAndBorrower(string isbn, long personId)
        {
            using var logctx = CreateLoggingContext(new Dictionary<string, object>
            {
                {nameof(isbn), isbn},
                {nameof(personId), personId}
            });
            var q = reservationRepository.GetAllForIsbnAndBorrower(isbn, personId);
            return q;
        }

        /// <inheritdoc />
        public void DeleteReservations(IEnumerable<long> reservationIds)
        {
            // All the given ids are removed inside one DoTransaction call. reservationIds is
            // enumerated there, so a lazy sequence is evaluated inside the transaction.
            unitOfWork.AddRepository(reservationRepository);
            unitOfWork.DoTransaction(() =>
            {
                foreach (var resId in reservationIds)
                {
                    // Ids with no stored reservation are skipped, so duplicates or stale ids in
                    // the list cause no error.
                    var oldReservation = reservationRepository.Get(resId);
                    if (null != oldReservation)
                    {
                        reservationLogic.RemoveReservation(oldReservation.ResId);                        
                    }
                }
            });
        }

        /// <inheritdoc />
        public IEnumerable<ReservationView> GetAllNotOnLoan()
        {
            // Which rows count as not on loan is decided by the repository.
            var q = reservationRepository.GetAllNotOnLoan();
            return q;
        }

        /// <inheritdoc />
        public IEnumerable<ReservationView> GetAllForClass(string clsCode)
        {
            // The class code is sent as a parameter instead of being placed in the SQL text.
            var q = reservationRepository.GetAll("PER_PERSON.CLS_CODE = @pClsCode",
                new DbParameter("@pClsCode", clsCode));
            // The filter is a SQL fragment naming PER_PERSON.CLS_CODE, so it relies on the
            // repository's GetAll query having PER_PERSON in scope.
            return q;
        }
    }
}
