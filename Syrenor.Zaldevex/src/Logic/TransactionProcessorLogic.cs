using System;
using System.Collections.Generic;
using System.Linq;
using Syrenor.Zaldevex.Common.Helpers;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Interfaces.Facade;
using Syrenor.Zaldevex.Interfaces.Logic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Logic
{
    /// <summary>
    /// Issues, returns, renewals, losses and damage of copies. Each Try method only reads and
    /// answers whether the matching Do method may go on; the Do methods write the loan records.
    /// </summary>
    public class TransactionProcessorLogic : ITransactionProcessorLogic
    {
        private readonly ITransRepository _transRepository;
        private readonly ITransRenewalRepository _transRenewalRepository;
        private readonly ITransNoteRepository _transNoteRepository;
        private readonly ITransViewRepository _transViewRepository;
        private readonly ICatalogueRepository _catalogueRepository;
        private readonly ICatalogueViewRepository _catalogueViewRepository;
        private readonly IBdCatalogueStatusRepository _bdCatalogueStatusRepository;
        private readonly IBorrowerRepository _borrowerRepository;
        private readonly IBdClassRepository _bdClassRepository;
        private readonly IReservationRepository _reservationRepository;
        private readonly IBorrowerFeePaidLogic _borrowerFeePaidLogic;
        private readonly IConfigManager _configManager;

        public TransactionProcessorLogic(ITransRepository transRepository, ITransRenewalRepository transRenewalRepository, ITransNoteRepository transNoteRepository,
            ITransViewRepository transViewRepository, ICatalogueRepository catalogueRepository, ICatalogueViewRepository catalogueViewRepository,
            IBdCatalogueStatusRepository bdCatalogueStatusRepository, IBorrowerRepository borrowerRepository, IBdClassRepository bdClassRepository,
            IReservationRepository reservationRepository, IBorrowerFeePaidLogic borrowerFeePaidLogic, IConfigManager configManager)
        {
            _transRepository = transRepository;
            _transRenewalRepository = transRenewalRepository;
            _transNoteRepository = transNoteRepository;
            _transViewRepository = transViewRepository;
            _catalogueRepository = catalogueRepository;
            _catalogueViewRepository = catalogueViewRepository;
            _bdCatalogueStatusRepository = bdCatalogueStatusRepository;
            _borrowerRepository = borrowerRepository;
            _bdClassRepository = bdClassRepository;
            _reservationRepository = reservationRepository;
            _borrowerFeePaidLogic = borrowerFeePaidLogic;
            _configManager = configManager;
        }

        /// <summary>
        /// The repositories the Do methods write through join the caller's unit of work.
        /// </summary>
        public void AddRepositoriesToUnitOfWork(IUnitOfWork unitOfWork)
        {
            unitOfWork.AddRepository(_transRepository);
            unitOfWork.AddRepository(_transRenewalRepository);
            unitOfWork.AddRepository(_transNoteRepository);
            unitOfWork.AddRepository(_catalogueRepository);
            unitOfWork.AddRepository(_reservationRepository);
        }

        #region Try

        /// <summary>
        /// Refuses an unknown barcode, a copy already out, a copy whose status is not searchable, a
        /// reference copy, a title another borrower has reserved, and a borrower at the limit of
        /// books out (their own, else their class's, else the school default). A pupil below the
        /// copy's minimum year is refused unless overriding the reading year is allowed.
        /// </summary>
        public TransResult TryIssue(string barcode, long personId, bool isTeacher)
        {
            var catalogueView = _catalogueViewRepository.Get(barcode);
            if (catalogueView == null)
            {
                return Refuse(TransReason.BarcodeDoesNotExist, personId, "Barcode " + barcode + " does not exist.");
            }

            var openTrans = _transRepository.FindOpenTransaction(barcode);
            if (openTrans != null)
            {
                var result = openTrans.PersonId == personId
                    ? Refuse(TransReason.BookAlreadyIssuedToYou, personId, catalogueView.Title + " is already on loan to you.")
                    : Refuse(TransReason.BookAlreadyIssued, personId, catalogueView.Title + " is already on loan to " + openTrans.BorrowerName + ".");
                result.TrnId = openTrans.TrnId;
                result.DueDate = openTrans.DueDate;
                return result;
            }

            var status = _bdCatalogueStatusRepository.Get(catalogueView.CatStsCode);
            if (status == null || !status.SearchInd)
            {
                return Refuse(TransReason.CannotIssueNotActive, personId, catalogueView.Title + " is not active (" + catalogueView.CatStsCode + ").");
            }
            if (catalogueView.ReferenceInd)
            {
                return Refuse(TransReason.CannotIssueReferenceBook, personId, catalogueView.Title + " is a reference book.");
            }

            // Guess: an open reservation of the title by someone else keeps the copy for them,
            // while the borrower's own reservation is taken up by DoIssue.
            var reservations = _reservationRepository.GetAllForIsbn(catalogueView.Isbn).Where(r => (r.TrnId ?? 0) == 0).ToList();
            var reservedForYou = reservations.Any(r => r.PersonId == personId);
            if (!reservedForYou && reservations.Any())
            {
                return Refuse(TransReason.BookIsReserved, personId, catalogueView.Title + " is reserved for " + reservations.First().BorrowerName + ".");
            }

            var borrower = _borrowerRepository.Get(personId);
            if (borrower == null)
            {
                throw new ArgumentException("Unable to find borrower: " + personId, "personId");
            }
            var bdClass = GetClass(borrower.ClsCode);
            var booksAllowed = borrower.BooksAllowed ?? bdClass?.BooksAllowed ?? _configManager.GetDefaultBooksAllowed();
            var booksOut = _transViewRepository.GetForPerson(personId).Count(t => t.DateReturned == null && t.DateLost == null);
            if (booksOut >= booksAllowed)
            {
                return Refuse(TransReason.LimitReached, personId, borrower.BorrowerName + " already has " + booksOut + " of " + booksAllowed + " books allowed.");
            }

            // Guess: staff have no school year, so only pupils are held to a copy's minimum year.
            if (!isTeacher && _configManager.UseMinYear() && catalogueView.YearNoMinAllowed.HasValue
                && _borrowerRepository.GetYearNoForBorrower(personId) < catalogueView.YearNoMinAllowed.Value)
            {
                var result = Refuse(TransReason.CannotIssueDueToAge, personId, catalogueView.Title + " is for year " + catalogueView.YearNoMinAllowed + " and above.");
                result.OkToContinue = _configManager.IsOverrideReadingYearAllowed();
                result.DueDate = GetDueDate();
                return result;
            }

            return Allow(reservedForYou ? TransReason.BookIsReservedForYou : TransReason.Success, personId, 0, GetDueDate());
        }

        public TransResult TryReturn(string barcode, long personId)
        {
            var result = CheckOnLoanTo(barcode, personId);
            return result;
        }

        /// <summary>
        /// Besides being on loan to the borrower, the copy must not be reserved by another borrower
        /// and the borrower must be under their renewals allowed (their own, else their class's;
        /// neither set means no limit).
        /// </summary>
        public TransResult TryRenewal(string barcode, long personId)
        {
            var result = CheckOnLoanTo(barcode, personId);
            if (!result.OkToContinue)
            {
                return result;
            }

            var catalogueView = _catalogueViewRepository.Get(barcode);
            var reservation = _reservationRepository.GetAllForIsbn(catalogueView.Isbn).FirstOrDefault(r => (r.TrnId ?? 0) == 0 && r.PersonId != personId);
            if (reservation != null)
            {
                return Refuse(TransReason.BookIsReserved, personId, catalogueView.Title + " is reserved for " + reservation.BorrowerName + ".");
            }

            var borrower = _borrowerRepository.Get(personId);
            var renewalsAllowed = borrower.RenewalsAllowed ?? GetClass(borrower.ClsCode)?.RenewalsAllowed;
            var renewals = _transRenewalRepository.RenewalsCount(personId, barcode);
            if (renewalsAllowed.HasValue && renewals >= renewalsAllowed.Value)
            {
                return Refuse(TransReason.LimitReached, personId, borrower.BorrowerName + " has renewed " + catalogueView.Title + " " + renewals + " times already.");
            }

            result.DueDate = GetDueDate();
            return result;
        }

        public TransResult TryLost(string barcode, long personId)
        {
            var result = CheckOnLoanTo(barcode, personId);
            return result;
        }

        #endregion

        #region Do

        /// <summary>
        /// Opens a loan with the borrower's name, class, year and gender as they are now, and takes
        /// up the borrower's open reservation of the title.
        /// </summary>
        public void DoIssue(string barcode, long personId, DateTime dueDate)
        {
            var now = DateTime.Now;
            var borrower = _borrowerRepository.Get(personId);
            var yearNo = _borrowerRepository.GetYearNoForBorrower(personId);

            var trnId = _transRepository.Insert(new Trans
            {
                Barcode = barcode,
                PersonId = personId,
                DateBorrowed = now,
                DueDate = dueDate,
                ClsCode = borrower.ClsCode,
                YearCode = GetClass(borrower.ClsCode)?.YearCode,
                YearNo = yearNo == 0 ? (short?)null : yearNo,
                Gender = borrower.Gender,
                FirstNames = borrower.FirstNames,
                Surname = borrower.Surname,
                DateCreated = now,
                CreatedBy = UserHelper.GetUserName()
            });

            var reservation = _reservationRepository.FindOpen(personId, _catalogueViewRepository.Get(barcode).Isbn);
            if (reservation != null)
            {
                _reservationRepository.TakeUp(reservation.ResId, trnId);
            }
        }

        /// <summary>
        /// Closes the open loan and its open renewal, keeps any late notes, and records damage with
        /// its notes when the copy came back damaged. Returns the loan's id.
        /// </summary>
        public long DoReturn(string barcode, string lateNotes, bool damaged, string damageNotes, bool damageRepairable)
        {
            var now = DateTime.Now;
            var userName = UserHelper.GetUserName();
            var trans = GetOpenTransaction(barcode);

            _transRepository.UpdateDateReturned(trans.TrnId, now, userName);
            CloseOpenRenewal(trans.TrnId, now, userName);
            AddNote(trans.TrnId, TransNote.NoteTypeLateReturn, lateNotes, now, userName);
            if (damaged)
            {
                RecordDamaged(trans, damageRepairable, damageNotes, now, userName);
            }

            return trans.TrnId;
        }

        /// <summary>
        /// Closes the loan's open renewal, if any, adds a renewal to the new due date and moves the
        /// loan's due date to it.
        /// </summary>
        public void DoRenewal(string barcode, long personId, DateTime dueDate)
        {
            var now = DateTime.Now;
            var userName = UserHelper.GetUserName();
            var trans = GetOpenTransaction(barcode);

            CloseOpenRenewal(trans.TrnId, now, userName);
            _transRenewalRepository.Insert(new TransRenewal
            {
                TrnId = trans.TrnId,
                DateBorrowed = now,
                DueDate = dueDate,
                RenewedBy = userName,
                DateCreated = now,
                CreatedBy = userName
            });
            _transRepository.UpdateDueDate(trans.TrnId, dueDate);
        }

        /// <summary>
        /// Marks the open loan lost, sets the copy's status to lost and keeps any notes. Returns the
        /// loan's id.
        /// </summary>
        public long DoLostBook(string barcode, string lostNotes)
        {
            var now = DateTime.Now;
            var userName = UserHelper.GetUserName();
            var trans = GetOpenTransaction(barcode);

            _transRepository.UpdateLostDate(trans.TrnId);
            _catalogueRepository.UpdateStatusToLost(barcode, now, userName);
            AddNote(trans.TrnId, TransNote.NoteTypeLost, lostNotes, now, userName);

            return trans.TrnId;
        }

        /// <summary>
        /// Records the damage on the copy's latest loan, open or closed.
        /// </summary>
        public void RecordDamaged(string barcode, bool damagedRepairable, string damageNotes, DateTime dateRecorded, string recordedBy)
        {
            var trans = GetLatestTransactionForBarcode(barcode);
            if (trans == null)
            {
                throw new ArgumentException("No loan of barcode " + barcode + " to record the damage on.", "barcode");
            }
            RecordDamaged(trans, damagedRepairable, damageNotes, dateRecorded, recordedBy);
        }

        /// <summary>
        /// Sets the copy's status back to active. Guess: a copy found after it was lost has its loss
        /// taken off the loan, which is closed as returned now, so the borrower no longer owes it.
        /// </summary>
        public void DoMakeActive(string barcode)
        {
            var now = DateTime.Now;
            var userName = UserHelper.GetUserName();
            var trans = GetLatestTransactionForBarcode(barcode);
            if (trans != null && trans.DateLost.HasValue)
            {
                _transRepository.UnLose(trans.TrnId);
                if (!trans.DateReturned.HasValue)
                {
                    _transRepository.UpdateDateReturned(trans.TrnId, now, userName);
                }
            }
            _catalogueRepository.UpdateStatus(barcode, BdCatalogueStatus.CatStatusCodeActive, now, userName);
        }

        /// <summary>
        /// Unlinks the borrower from their loans. Guess: the names stored on each loan stay, so the
        /// history still reads.
        /// </summary>
        public void RemovePersonFromTrans(long personId)
        {
            var transactions = _transRepository.GetAll("PERSON_ID = @PersonId", new DbParameter("PersonId", personId)).ToList();
            foreach (var trans in transactions)
            {
                trans.PersonId = null;
                _transRepository.Update(trans);
            }
        }

        public void RemovePersonFromTransactions(long personId)
        {
            RemovePersonFromTrans(personId);
        }

        #endregion

        #region Get

        /// <summary>
        /// Lost loans with no payment entry for the copy from the borrower who lost it.
        /// </summary>
        public IEnumerable<TransView> GetUnpaidLostBooksForPerson(long personId)
        {
            return Unpaid(_transViewRepository.GetLostForPerson(personId));
        }

        public IEnumerable<TransView> GetUnpaidLostBooksForClass(string clsCode)
        {
            return Unpaid(_transViewRepository.GetLostForClass(clsCode));
        }

        public IEnumerable<TransView> GetUnpaidLostBooks(string libraryCode, string clsCode)
        {
            return Unpaid(_transViewRepository.GetLostBooks(libraryCode, clsCode));
        }

        public Catalogue GetCatalogue(string barcode)
        {
            return _catalogueRepository.Get("a.barcode = @barcode", new DbParameter("barcode", barcode));
        }

        public CatalogueView GetCatalogueView(string barcode)
        {
            return _catalogueViewRepository.Get(barcode);
        }

        /// <summary>
        /// The copy's most recent loan, whether open, returned or lost; null when it was never lent.
        /// </summary>
        public Trans GetLatestTransactionForBarcode(string barcode)
        {
            return _transRepository.GetAll("Barcode = @Barcode", new DbParameter("Barcode", barcode))
                .OrderByDescending(t => t.DateBorrowed)
                .ThenByDescending(t => t.TrnId)
                .FirstOrDefault();
        }

        #endregion

        #region Helpers

        /// <summary>
        /// The copy must exist and be on loan to this borrower.
        /// </summary>
        private TransResult CheckOnLoanTo(string barcode, long personId)
        {
            var catalogueView = _catalogueViewRepository.Get(barcode);
            if (catalogueView == null)
            {
                return Refuse(TransReason.BarcodeDoesNotExist, personId, "Barcode " + barcode + " does not exist.");
            }
            var openTrans = _transRepository.FindOpenTransaction(barcode);
            if (openTrans == null)
            {
                return Refuse(TransReason.BookNotIssued, personId, catalogueView.Title + " is not on loan.");
            }
            // Guess: a copy out to someone else is refused as not yours, as the reason's name says.
            if (openTrans.PersonId != personId)
            {
                return Refuse(TransReason.BookNotIssuedToYou, personId, catalogueView.Title + " is on loan to " + openTrans.BorrowerName + ".");
            }
            return Allow(TransReason.Success, personId, openTrans.TrnId, openTrans.DueDate);
        }

        private static TransResult Refuse(TransReason transReason, long personId, string message)
        {
            return new TransResult { OkToContinue = false, TransReason = transReason, PersonId = personId, Message = message };
        }

        private static TransResult Allow(TransReason transReason, long personId, long trnId, DateTime dueDate)
        {
            return new TransResult { OkToContinue = true, TransReason = transReason, PersonId = personId, TrnId = trnId, DueDate = dueDate, Message = string.Empty };
        }

        private DateTime GetDueDate()
        {
            return DateTime.Today.AddDays(_configManager.GetBorrowDays());
        }

        private BdClass GetClass(string clsCode)
        {
            return _bdClassRepository.Get("ClsCode = @ClsCode", new DbParameter("ClsCode", clsCode));
        }

        private Trans GetOpenTransaction(string barcode)
        {
            var trans = _transRepository.FindOpenTransaction(barcode);
            if (trans == null)
            {
                throw new ArgumentException("Barcode " + barcode + " is not on loan.", "barcode");
            }
            return trans;
        }

        private void CloseOpenRenewal(long trnId, DateTime dateReturned, string userName)
        {
            var renewal = _transRenewalRepository.FindOpenTransaction(trnId);
            if (renewal != null)
            {
                _transRenewalRepository.UpdateDateReturned(renewal.TrnRenewalId, dateReturned, userName);
            }
        }

        private void RecordDamaged(Trans trans, bool damagedRepairable, string damageNotes, DateTime dateRecorded, string recordedBy)
        {
            trans.Damaged = true;
            trans.DamagedRepairable = damagedRepairable;
            trans.DamageDateEntered = dateRecorded;
            trans.DamageRecordedBy = recordedBy;
            _transRepository.UpdateDamageData(trans);
            AddNote(trans.TrnId, TransNote.NoteTypeDamaged, damageNotes, dateRecorded, recordedBy);
        }

        /// <summary>
        /// Blank notes add nothing.
        /// </summary>
        private void AddNote(long trnId, string noteType, string notes, DateTime dateCreated, string createdBy)
        {
            if (string.IsNullOrWhiteSpace(notes))
            {
                return;
            }
            _transNoteRepository.Insert(new TransNote { TrnId = trnId, NoteType = noteType, Notes = notes, DateCreated = dateCreated, CreatedBy = createdBy });
        }

        private IEnumerable<TransView> Unpaid(IEnumerable<TransView> lostBooks)
        {
            return lostBooks.Where(t => !t.PersonId.HasValue || !_borrowerFeePaidLogic.HasPaymentEntry(t.Barcode, t.PersonId.Value)).ToList();
        }

        #endregion
    }
}
