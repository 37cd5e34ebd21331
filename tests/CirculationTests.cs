/*
 * Drives loans through TransactionManager. Each test seeds its own copies and borrowers, asks a
 * Try method for a verdict (a TransReason, OkToContinue and a due date), and then performs the
 * matching Do call. The test then checks the loan, notes, statuses and payments through the same
 * manager. Shared lookups are seeded once through the lazy Lookups. Every barcode and ISBN belongs
 * to a single test because the database is shared across tests.
 */
using System;
using System.Linq;
using Moq;
using Syrenor.Zaldevex.Data.OleDb;
using Syrenor.Zaldevex.Data.OleDb.Helpers;
using Syrenor.Zaldevex.Facade;
using Syrenor.Zaldevex.Interfaces.Facade;
using Syrenor.Zaldevex.Logic;
using Syrenor.Zaldevex.Model;
using Xunit;

namespace Zaldevex.Tests
{
    /// <summary>
    /// Circulation (L1) through TransactionManager with the real TransactionProcessorLogic and
    /// BorrowerFeePaidLogic over 005's repositories on the test database. Settings come from a mock
    /// of IConfigManager: 14 borrow days, 2 books allowed, lost payments in use.
    /// </summary>
    public class CirculationTests
    {
        private static readonly DateTime Today = DateTime.Today;

        /// <summary>
        /// Runs once through the static Lazy, which the constructor forces before any test body.
        /// </summary>
        private static readonly Lazy<bool> Lookups = new Lazy<bool>(() =>
        {
            TestFiles.EnsureDatabase();
            new BdLibraryRepository(Db()).Insert(new BdLibrary { LibraryCode = "CIRC", Description = "Circulation", DateCreated = Today, CreatedBy = "test" });
            new LibraryLocationRepository(Db()).Insert(new LibraryLocation { LibraryCode = "CIRC", LocnCode = "SHELF", Description = "Shelf", DateCreated = Today, CreatedBy = "test" });
            new BdCatalogueStatusRepository(Db()).Insert(new BdCatalogueStatus { CatStsCode = "CIRCOK", Description = "On shelf", SearchInd = true, DateCreated = Today, CreatedBy = "test" });
            new RefSubjectRepository(Db()).Insert(new RefSubject { ClassCode = "821", SubjectDescription = "Circulation", DateCreated = Today, CreatedBy = "test" });
            // The Lost status code is a fixed constant rather than a code owned by this class, so
            // it is inserted only when no row has it yet.
            if (new BdCatalogueStatusRepository(Db()).Get(BdCatalogueStatus.CatStatusCodeLost) == null)
            {
                new BdCatalogueStatusRepository(Db()).Insert(new BdCatalogueStatus { CatStsCode = BdCatalogueStatus.CatStatusCodeLost, Description = "Lost", DateCreated = Today, CreatedBy = "test" });
            }
            return true;
        });

        public CirculationTests()
        {
            Assert.True(Lookups.Value);
        }

        private static OleDbConnection Db() => ConnectionHelper.CreateConnection();

        /// <summary>
        /// Builds a fresh manager over real logic. The BorrowerFeePaidLogic instance and the mocked
        /// settings go to both TransactionProcessorLogic and the manager, so both see the same
        /// borrow days, book limit and lost-payment switch.
        /// </summary>
        private static TransactionManager Manager()
        {
            var config = new Mock<IConfigManager>();
            config.Setup(c => c.GetBorrowDays()).Returns(14);
            config.Setup(c => c.GetDefaultBooksAllowed()).Returns(2);
            config.Setup(c => c.UseLostPayments()).Returns(true);
            var feePaid = new BorrowerFeePaidLogic(new BorrowerFeePaidRepository(Db()));
            var logic = new TransactionProcessorLogic(new TransRepository(Db()), new TransRenewalRepository(Db()), new TransNoteRepository(Db()), new TransViewRepository(Db()),
                new CatalogueRepository(Db()), new CatalogueViewRepository(Db(), new CatalogueTagViewRepository(Db())), new BdCatalogueStatusRepository(Db()),
                new BorrowerRepository(Db()), new BdClassRepository(Db()), new ReservationRepository(Db()), feePaid, config.Object);
            return new TransactionManager(logic, new TransRepository(Db()), new TransViewRepository(Db()), new TransTotalsRepository(Db()), null, new UnitOfWork(Db()),
                new TransNoteRepository(Db()), new CatalogueRepository(Db()), config.Object, feePaid, new ActivityHistoryLogic(new ActivityHistoryRepository(Db())));
        }

        /// <summary>
        /// Inserts the book and one copy per barcode straight through repositories, under class 821
        /// and the CIRC library, SHELF location and CIRCOK status seeded above; reference marks
        /// every copy reference-only.
        /// </summary>
        private static void AddBook(string isbn, bool reference, params string[] barcodes)
        {
            new RefBookRepository(Db()).InsertBook(new RefBook { Isbn = isbn, Title = "Book " + isbn, Author = "Author", ClassCode = "821", SubjectDescription = "Circulation", DateCreated = Today, CreatedBy = "test" });
            foreach (var barcode in barcodes)
            {
                new CatalogueRepository(Db()).Insert(new Catalogue { Isbn = isbn, Barcode = barcode, LibraryCode = "CIRC", LocnCode = "SHELF", CatStsCode = "CIRCOK", ReferenceInd = reference, SourceLibrary = "", DateCreated = Today, CreatedBy = "test" });
            }
        }

        /// <summary>
        /// Returns the new PersonId; leaving renewalsAllowed null keeps the column empty for
        /// borrowers whose renewal limit the test does not use.
        /// </summary>
        private static long AddBorrower(string surname, int? renewalsAllowed = null) =>
            new BorrowerRepository(Db()).Insert(new Borrower { Surname = surname, FirstNames = "Sam", Gender = "M", ClsCode = "CIRC", RenewalsAllowed = renewalsAllowed, DateCreated = Today, CreatedBy = "test" });

        /// <summary>
        /// Takes the first transaction for the barcode; each barcode here is issued only once, so
        /// that transaction is its loan.
        /// </summary>
        private static TransView Loan(TransactionManager manager, string barcode) => manager.GetTransForBarcode(barcode).First();

        [Fact]
        public void IssuedCopyIsShownOnLoanUntilItsReturnClosesTheLoanWithTheLateNote()
        {
            AddBook("9780000001001", false, "T1001");
            long personId = AddBorrower("Quinn");
            var manager = Manager();

            // The due date offered is today plus the 14 configured borrow days.
            var tryIssue = manager.TryIssue("T1001", personId);
            Assert.True(tryIssue.OkToContinue);
            Assert.Equal(Today.AddDays(14), tryIssue.DueDate);
            manager.DoIssue("T1001", personId, tryIssue.DueDate.Value);

            Assert.True(manager.IsOut("T1001"));
            Assert.Equal("Quinn", Loan(manager, "T1001").Surname);
            Assert.Null(Loan(manager, "T1001").DateReturned);

            Assert.True(manager.TryReturn("T1001", personId).OkToContinue);
            // The note passed on return is stored as the transaction's single note, of the
            // late-return type; the damage arguments are off here.
            long trnId = manager.DoReturn("T1001", "Found under a bed", false, null, false);

            Assert.False(manager.IsOut("T1001"));
            Assert.NotNull(manager.GetTransView(trnId).DateReturned);
            Assert.Equal(TransNote.NoteTypeLateReturn, manager.GetAllNotesForTransaction(trnId).Single().NoteType);
            // Once the copy is returned, a further return is refused because it is no longer
            // issued.
            Assert.Equal(TransReason.BookNotIssued, manager.TryReturn("T1001", personId).TransReason);
        }

        [Fact]
        public void RenewalMovesTheDueDateUntilTheBorrowersRenewalsAreUsedUp()
        {
            AddBook("9780000001002", false, "T2001");
            long personId = AddBorrower("Reed", renewalsAllowed: 1);
            var manager = Manager();
            // Issued with a due date only three days out, so the renewal's effect shows.
            manager.DoIssue("T2001", personId, Today.AddDays(3));

            var tryRenewal = manager.TryRenewal("T2001", personId);
            Assert.True(tryRenewal.OkToContinue);
            manager.DoRenewal("T2001", personId, tryRenewal.DueDate.Value);

            // The renewal counts from today, not from the old due date: today plus 14, not plus
            // 17.
            Assert.Equal(Today.AddDays(14), Loan(manager, "T2001").DueDate);
            // The borrower was allowed one renewal, so a second is refused; a different borrower
            // is refused because the loan is not theirs.
            Assert.Equal(TransReason.LimitReached, manager.TryRenewal("T2001", personId).TransReason);
            Assert.Equal(TransReason.BookNotIssuedToYou, manager.TryRenewal("T2001", AddBorrower("Other")).TransReason);
        }

        /// <summary>
        /// A lost copy is owed until paid for, cannot be issued, and comes back by being made active.
        /// </summary>
        [Fact]
        public void LostCopyIsOwedUntilPaidAndIsMadeActiveAgain()
        {
            AddBook("9780000001003", false, "T3001");
            long personId = AddBorrower("Shaw");
            var manager = Manager();
            // Held in a variable because GetCatalogueView takes the barcode by ref.
            var barcode = "T3001";
            manager.DoIssue(barcode, personId, Today.AddDays(14));

            Assert.True(manager.TryLost("T3001", personId).OkToContinue);
            // Marking the copy lost sets its status to the Lost code and leaves the transaction
            // owing for the borrower.
            long trnId = manager.DoLostBook("T3001", "Left on the bus");

            Assert.Equal(BdCatalogueStatus.CatStatusCodeLost, manager.GetCatalogueView(ref barcode).CatStsCode);
            Assert.Equal(trnId, manager.GetUnpaidLostBooksForPerson(personId).Single().TrnId);
            // A lost copy cannot be issued to anyone.
            Assert.Equal(TransReason.CannotIssueNotActive, manager.TryIssue("T3001", AddBorrower("Next")).TransReason);
            // Before payment TryMakeActive's answer does not mention verify; once the payment
            // exists it does.
            Assert.DoesNotContain("verify", manager.TryMakeActive("T3001"));

            // The payment is written directly as a lost-type fee for this borrower and barcode,
            // which is what clears the unpaid list.
            new BorrowerFeePaidRepository(Db()).Insert(new BorrowerFeePaid { PersonId = personId, PaymentTypeCode = BdPaymentType.PaymentTypeCodeLost, Barcode = "T3001", PaidDate = Today, FeePaidAmount = 6m, DateCreated = Today, CreatedBy = "test" });
            Assert.Empty(manager.GetUnpaidLostBooksForPerson(personId));
            Assert.Contains("verify", manager.TryMakeActive("T3001"));

            // Making the copy active restores the Active status, ends the loan and clears DateLost
            // on the latest transaction.
            manager.DoMakeActive("T3001");
            Assert.Equal(BdCatalogueStatus.CatStatusCodeActive, manager.GetCatalogueView(ref barcode).CatStsCode);
            Assert.False(manager.IsOut("T3001"));
            Assert.Null(manager.GetLatestTransactionForBarcode("T3001").DateLost);
        }

        [Fact]
        public void DamageOnReturnAndDamageRecordedLaterAreListedWithTheirNotes()
        {
            AddBook("9780000001004", false, "T4001", "T4002");
            long personId = AddBorrower("Tate");
            var manager = Manager();
            // Both copies go to one borrower, which the two-book limit allows.
            manager.DoIssue("T4001", personId, Today.AddDays(14));
            manager.DoIssue("T4002", personId, Today.AddDays(14));

            // Returned damaged and repairable, with a damage note.
            long trnId = manager.DoReturn("T4001", null, true, "Spine split", true);
            // Damage recorded while the copy is still on loan, marked not repairable.
            manager.RecordDamaged("T4002", false, "Water damage");

            Assert.Equal("Spine split", manager.GetDamagedNotesForTransaction(trnId).Single().Notes);
            Assert.True(manager.GetTransView(trnId).DamagedRepairable);
            // Filtered to this test's barcodes because the damaged list spans the whole database;
            // both ways of recording damage must appear.
            var damaged = manager.GetAllDamagedTransView().Where(t => t.Barcode.StartsWith("T400")).ToList();
            Assert.Equal(new[] { "T4001", "T4002" }, damaged.Select(t => t.Barcode).OrderBy(b => b));
        }

        [Fact]
        public void IssueIsRefusedForAnUnknownCopyACopyOutAReferenceCopyAndABorrowerAtTheLimit()
        {
            AddBook("9780000001005", false, "T5001", "T5002", "T5003");
            AddBook("9780000001006", true, "T5101");
            long personId = AddBorrower("Vale");
            var manager = Manager();
            manager.DoIssue("T5001", personId, Today.AddDays(14));

            // Each check runs against the one loan of T5001 to Vale: an unknown barcode, the copy
            // already issued to the same borrower, then to another borrower, then a reference
            // copy.
            Assert.Equal(TransReason.BarcodeDoesNotExist, manager.TryIssue("T5999", personId).TransReason);
            Assert.Equal(TransReason.BookAlreadyIssuedToYou, manager.TryIssue("T5001", personId).TransReason);
            var toOther = manager.TryIssue("T5001", AddBorrower("West"));
            Assert.False(toOther.OkToContinue);
            Assert.Equal(TransReason.BookAlreadyIssued, toOther.TransReason);
            Assert.Equal(TransReason.CannotIssueReferenceBook, manager.TryIssue("T5101", personId).TransReason);

            manager.DoIssue("T5002", personId, Today.AddDays(14));
            // With T5002 issued the borrower holds two copies, the configured limit, so a third is
            // refused.
            Assert.Equal(TransReason.LimitReached, manager.TryIssue("T5003", personId).TransReason);
        }

        [Fact]
        public void ReservedTitleIsKeptForTheReserverAndTheIssueTakesTheReservationUp()
        {
            AddBook("9780000001007", false, "T6001");
            long reserver = AddBorrower("Yates");
            var reservations = new ReservationRepository(Db());
            // A reservation on the title by ISBN, with TrnId 0 before any loan takes it up.
            long resId = reservations.Insert(new Reservation { Isbn = "9780000001007", PersonId = reserver, ReserveStartDate = Today, TrnId = 0, DateCreated = Today, CreatedBy = "test" });
            var manager = Manager();

            // Another borrower is refused while the reservation stands, but the reserver may
            // borrow and is told it is reserved for them.
            Assert.Equal(TransReason.BookIsReserved, manager.TryIssue("T6001", AddBorrower("Zane")).TransReason);
            var tryIssue = manager.TryIssue("T6001", reserver);
            Assert.True(tryIssue.OkToContinue);
            Assert.Equal(TransReason.BookIsReservedForYou, tryIssue.TransReason);

            manager.DoIssue("T6001", reserver, tryIssue.DueDate.Value);
            // The issue writes the new loan's TrnId into the reservation.
            Assert.Equal(Loan(manager, "T6001").TrnId, reservations.Get(resId).TrnId);
        }
    }
}
