/*
 * Builds the library's facade managers, logic classes and repositories on connections from
 * ConnectionHelper, writes rows through them, and checks what the reads and manager queries return
 * afterwards. A lazily run seed adds the library MAIN, location SHELF and catalogue status "1"
 * that the AddBook, AddBorrower, AddLoan and AddClass helpers name. Each test then adds rows under
 * its own ISBNs, barcodes, class codes and surnames, and its Single and Empty checks count on
 * those codes differing between tests. One test reads from a database file of its own, and one
 * works through an ODBC connection.
 */
using System;
using System.Linq;
using Moq;
using Syrenor.Zaldevex.Data.OleDb;
using Syrenor.Zaldevex.Data.OleDb.Helpers;
using Syrenor.Zaldevex.Facade;
using Syrenor.Zaldevex.Interfaces.Logic;
using Syrenor.Zaldevex.Logic;
using Syrenor.Zaldevex.Model;
using Xunit;

namespace Zaldevex.Tests
{
    /// <summary>
    /// 003's facade managers over 005's repositories and UnitOfWork, each on its own connection as
    /// the library's callers join them, on a database made from the shipped schema. Where a
    /// manager's logic class exists nowhere, a mock stands in for it.
    /// </summary>
    public class DataOleDbRepositoryTests
    {
        /// <summary>
        /// Read once per run, so every DateCreated, due date and history date range in a run uses
        /// the same day, even if the run crosses midnight.
        /// </summary>
        private static readonly DateTime Today = DateTime.Today;

        /// <summary>
        /// Lazy runs the seeding once however many test instances are made, and its default
        /// thread-safe mode lets only one thread run it. An exception thrown by the seed is kept
        /// and thrown again on each later Value, so every test then fails in its constructor.
        /// </summary>
        private static readonly Lazy<bool> Lookups = new Lazy<bool>(() =>
        {
            TestFiles.EnsureDatabase();
            // Each lookup row goes through its own repository on its own connection.
            new BdLibraryRepository(Db()).Insert(new BdLibrary { LibraryCode = "MAIN", Description = "Main", DateCreated = Today, CreatedBy = "test" });
            new LibraryLocationRepository(Db()).Insert(new LibraryLocation { LibraryCode = "MAIN", LocnCode = "SHELF", Description = "Shelf", DateCreated = Today, CreatedBy = "test" });
            // SearchInd true; every copy AddBook adds has this status, and the stock-take
            // completion test expects an untouched copy to still show "1".
            new BdCatalogueStatusRepository(Db()).Insert(new BdCatalogueStatus { CatStsCode = "1", Description = "Active", SearchInd = true, DateCreated = Today, CreatedBy = "test" });
            return true;
        });

        /// <summary>
        /// The library, location and status every copy here is in.
        /// </summary>
        public DataOleDbRepositoryTests()
        {
            // xUnit makes a new instance for every test, so this runs before each one; reading
            // Value makes sure the seed has happened before the first test's own rows go in.
            Assert.True(Lookups.Value);
        }

        /// <summary>
        /// Called once for each repository, so no two repositories in a test share a connection
        /// object.
        /// </summary>
        private static OleDbConnection Db() => ConnectionHelper.CreateConnection();

        private static UnitOfWork NewUnitOfWork() => new UnitOfWork(Db());

        /// <summary>
        /// Managers given this write their activity history through it; the school-term test reads
        /// those rows back.
        /// </summary>
        private static ActivityHistoryLogic History() => new ActivityHistoryLogic(new ActivityHistoryRepository(Db()));

        /// <summary>
        /// A book with one copy per barcode at library MAIN, location SHELF, in class 500 Science.
        /// </summary>
        private static void AddBook(string isbn, string title, params string[] barcodes)
        {
            // The book row is written through InsertBook with a fixed author and class 500
            // Science; only ISBN and title vary.
            new RefBookRepository(Db()).InsertBook(new RefBook { Isbn = isbn, Title = title, Author = "Author", ClassCode = "500", SubjectDescription = "Science", DateCreated = Today, CreatedBy = "test" });
            // With no barcodes given, the book has no copies, as the generated-ISBN test uses it.
            foreach (var barcode in barcodes)
            {
                new CatalogueRepository(Db()).Insert(new Catalogue { Isbn = isbn, Barcode = barcode, LibraryCode = "MAIN", LocnCode = "SHELF", CatStsCode = "1", SourceLibrary = "", DateCreated = Today, CreatedBy = "test" });
            }
        }

        /// <summary>
        /// Returns the new PersonId from Insert. The barcode stays null unless given, and tests
        /// pass class codes such as 8C for which no BdClass row is added.
        /// </summary>
        private static long AddBorrower(string surname, string clsCode, string barcode = null) =>
            new BorrowerRepository(Db()).Insert(new Borrower { Surname = surname, FirstNames = "Pat", Gender = "F", ClsCode = clsCode, Barcode = barcode, DateCreated = Today, CreatedBy = "test" });

        /// <summary>
        /// Worked: the loan was borrowed 14 days ago and, with daysOverdue 3, fell due 3 days ago,
        /// which the loan test reads back as 3; the default 0 makes it due today. YearCode Y7 and
        /// YearNo 7 are fixed whatever class is passed.
        /// </summary>
        private static long AddLoan(string barcode, long personId, string clsCode, int daysOverdue = 0) =>
            new TransRepository(Db()).Insert(new Trans { Barcode = barcode, PersonId = personId, ClsCode = clsCode, YearCode = "Y7", YearNo = 7, Gender = "F", Surname = "Loaner", DateBorrowed = Today.AddDays(-14), DueDate = Today.AddDays(-daysOverdue), DateCreated = Today, CreatedBy = "test" });

        /// <summary>
        /// The year's description becomes "Year " plus yearNo and the class's "Class " plus its
        /// code; the reservation test expects "Class 9D", and the borrower test reads the year
        /// number 7 back.
        /// </summary>
        private static void AddClass(string clsCode, string yearCode, short yearNo)
        {
            new BdYearRepository(Db()).Insert(new BdYear { YearCode = yearCode, Description = "Year " + yearNo, YearNo = yearNo, DateCreated = Today, CreatedBy = "test" });
            new BdClassRepository(Db()).Insert(new BdClass { ClsCode = clsCode, Description = "Class " + clsCode, YearCode = yearCode, DateCreated = Today, CreatedBy = "test" });
        }

        /// <summary>
        /// Real repositories and logic where these tests reach them, null for the other constructor
        /// arguments.
        /// </summary>
        private static RefBookManager RefBooks(UnitOfWork unitOfWork)
        {
            // One tag view repository and one keyword logic go to BookLogic, the add-books view
            // and the manager, so all of them share those instances.
            var catalogueTags = new CatalogueTagViewRepository(Db());
            var keywords = new RefKeywordLogic(new RefKeywordRepository(Db()));
            var bookLogic = new BookLogic(new RefSubjectRepository(Db()), new RefSeriesRepository(Db()), new RefPublisherRepository(Db()), new RefBookRepository(Db()),
                new BdFilterWordRepository(Db()), new CatalogueRepository(Db()), new ReviewRepository(Db()), new CatalogueTagRepository(Db()), new RefBookTagRepository(Db()),
                catalogueTags, new BorrowerRepository(Db()), new BdClassRepository(Db()), new ReservationRepository(Db()), new ReviewViewModelRepository(Db()), History(), keywords);
            // The unit of work is the caller's, so a manager built on the same one, as in the
            // scheme test, shares it with this manager.
            return new RefBookManager(new AuthorLookupRepository(Db()), new RefBookRepository(Db()), new CatalogueRepository(Db()), bookLogic, null,
                new AddBooksViewRepository(Db(), catalogueTags), History(), unitOfWork, null, null, null, new BdFilterWordRepository(Db()),
                new CatalogueSpineLabelLogic(new CatalogueSpineLabelRepository(Db()), new CatalogueRepository(Db()), new RefSubjectRepository(Db())), null, keywords, new IllustratorLookupRepository(Db()));
        }

        [Fact]
        public void BookAndCopyAreAddedThenTheBookIsUpdatedOnTheSecondSave()
        {
            var books = RefBooks(NewUnitOfWork());
            var book = new RefBook { Isbn = "9780000000011", Title = "Rivers", ClassCode = "551", SubjectDescription = "Geography", PublisherName = "Stone Press" };
            var copy = new Catalogue { Isbn = book.Isbn, Barcode = "C1001", LibraryCode = "MAIN", LocnCode = "SHELF", CatStsCode = "1", SourceLibrary = "" };

            // The first call adds both the book and its copy.
            books.InsertBook(book, copy, null);
            book.Title = "Rivers and Seas";
            // The same book and copy again, with a new title: the assertions expect the title to
            // change rather than a second book to appear.
            books.InsertBook(book, copy, null);

            Assert.Equal("Rivers and Seas", books.Get(book.Isbn).Title);
            // Reading through the copy's barcode must give the updated book too.
            Assert.Equal("Rivers and Seas", books.GetUsingBarcode("C1001").Title);
            // Publisher and subject are matched on the values given at insert; an unused publisher
            // name finds nothing.
            Assert.True(books.BooksByPublisherExist("Stone Press"));
            Assert.True(books.BooksBySubjectExist("551", "Geography"));
            Assert.False(books.BooksByPublisherExist("Other Press"));
        }

        [Fact]
        public void CopyOfAnUnknownBarcodeIsNotFound()
        {
            var copies = new AddBooksViewRepository(Db(), new CatalogueTagViewRepository(Db()));

            // Get takes a WHERE fragment on the view alias av with a named parameter; an unknown
            // barcode gives null rather than an exception.
            Assert.Null(copies.Get("av.Barcode = @Barcode", new Syrenor.Zaldevex.Interfaces.Data.DbParameter("Barcode", "C0000")));
        }

        [Fact]
        public void GeneratedIsbnFollowsTheLastGeneratedOne()
        {
            var books = RefBooks(NewUnitOfWork());
            string first = books.IsbnAutoGen();
            // The generated ISBN must be stored as a book before the next call can follow it.
            AddBook(first, "Untitled");

            // Worked: if the first generated ISBN parses as 1000, the next call must give "1001";
            // the comparison is on the long's text, so leading zeros would not match.
            Assert.Equal((long.Parse(first) + 1).ToString(), books.IsbnAutoGen());
        }

        [Fact]
        public void SchemeUsedByABookIsNotDeleted()
        {
            var unitOfWork = NewUnitOfWork();
            // The scheme manager is given the book manager built on the same unit of work.
            var schemes = new RefSchemeManager(new RefSchemeRepository(Db()), RefBooks(unitOfWork), History(), unitOfWork);
            schemes.Insert(new RefScheme { SchemeCode = "PIC", Description = "Picture books", DateCreated = Today, CreatedBy = "test" });

            // No book uses PIC yet, so it can be deleted; the message is discarded.
            Assert.True(schemes.CanDelete("PIC", out _));
            // The book goes in through the repository directly, not the book manager.
            new RefBookRepository(Db()).InsertBook(new RefBook { Isbn = "9780000000028", Title = "Bears", SchemeCode = "PIC", DateCreated = Today, CreatedBy = "test" });

            Assert.Equal("Picture books", schemes.GetAll().Single(s => s.SchemeCode == "PIC").Description);
            // Once a book uses the scheme, deletion is refused and a message explains why.
            Assert.False(schemes.CanDelete("PIC", out var message));
            Assert.NotEmpty(message);
        }

        [Fact]
        public void BorrowersOfAClassAreFoundByBarcodeYearAndUnpaidFee()
        {
            // Class 7B in year Y7B with year number 7, which GetYearNoForBorrower must return.
            AddClass("7B", "Y7B", 7);
            var unitOfWork = NewUnitOfWork();
            // Constructor arguments these calls never use are null.
            var manager = new BorrowerManager(new BorrowerRepository(Db()), null, null, new BorrowerViewModelRepository(Db()), unitOfWork, null,
                new BdClassRepository(Db()), new BorrowerFeePaidRepository(Db()), History(), new ReservationLogic(new ReservationRepository(Db())), null, null, null, null);

            // Insert returns the PersonId; only this borrower has a barcode.
            long paid = manager.Insert(new Borrower { Surname = "Ash", FirstNames = "Amy", ClsCode = "7B", Barcode = "P7001", DateCreated = Today, CreatedBy = "test" });
            long unpaid = manager.Insert(new Borrower { Surname = "Birch", FirstNames = "Ben", ClsCode = "7B", DateCreated = Today, CreatedBy = "test" });
            // An approved fee of 2.5 for the first borrower only.
            new BorrowerFeePaidRepository(Db()).Insert(new BorrowerFeePaid { PersonId = paid, PaidDate = Today, FeePaidAmount = 2.5m, Approved = true, DateCreated = Today, CreatedBy = "test" });

            Assert.Equal(paid, manager.GetBorrowerByBarcode("P7001").PersonId);
            Assert.Equal(2.5m, manager.GetAll().Single(b => b.PersonId == paid).FeePaidAmount);
            // Single: among current 7B borrowers only the second has no fee, so a fee row counted
            // for the wrong person or a second 7B borrower would fail this.
            Assert.Equal(unpaid, manager.GetAllCurrentForClassUnpaid("7B").Single().PersonId);
            Assert.Equal(7, manager.GetYearNoForBorrower(paid));
            // The class view model marks the borrower with a fee row as paid.
            Assert.True(manager.GetAllCurrentViewModelsForClass("7B").Single(b => b.PersonId == paid).HasPaid);
        }

        [Fact]
        public void LoanIsReadByBarcodeAndItsNotesAreAddedAndEdited()
        {
            AddBook("9780000000035", "Volcanoes", "C2001");
            long personId = AddBorrower("Cole", "8C");
            long trnId = AddLoan("C2001", personId, "8C", daysOverdue: 3);
            // A Moq mock with no setups, loose by default, so any call on it returns defaults
            // instead of throwing; unused arguments are null.
            var manager = new TransactionManager(new Mock<ITransactionProcessorLogic>().Object, new TransRepository(Db()), new TransViewRepository(Db()),
                new TransTotalsRepository(Db()), null, NewUnitOfWork(), new TransNoteRepository(Db()), new CatalogueRepository(Db()), null, null, History());

            // One loan exists on C2001, and the loan's row carries its book's title.
            var loan = manager.GetTransForBarcode("C2001").Single();
            Assert.Equal(trnId, loan.TrnId);
            Assert.Equal("Volcanoes", loan.Title);
            Assert.Equal(3, manager.GetMaxDaysOverdueForBorrower("8C", personId));
            // No dates and class 8C: one borrower, with one loan.
            Assert.Equal(1, manager.GetActiveBorrowerTotalReadFor(null, null, "8C").Single().TotalCount);

            // Action New makes the save add the note.
            var note = new TransNote { TrnId = trnId, NoteType = TransNote.NoteTypeUser, Notes = "Torn cover", DateCreated = Today, CreatedBy = "test", Action = TransactionAction.New };
            manager.SaveNotesForTransaction(trnId, new[] { note });
            // Reread from the store so the edit carries the stored note's id.
            note = manager.GetAllNotesForTransaction(trnId).Single();
            note.Notes = "Cover mended";
            // Action Edit makes the second save change the note; Single below proves no second
            // note was added.
            note.Action = TransactionAction.Edit;
            manager.SaveNotesForTransaction(trnId, new[] { note });

            Assert.Equal("Cover mended", manager.GetAllNotesForTransaction(trnId).Single().Notes);
        }

        [Fact]
        public void LoanSummaryWithNoDatesOrClassListsEveryBorrower()
        {
            AddBook("9780000000097", "Reefs", "C8001");
            long personId = AddBorrower("Gale", "12G");
            AddLoan("C8001", personId, "12G");
            var summaries = new TransSummaryViewManager(new TransSummaryViewRepository(Db()));

            Assert.Equal(1, summaries.GetAllForDateRange(null, null).Single(s => s.PersonId == personId).BorrowedCount);
            // A one-space class code is expected to list this 12G borrower as well, as an absent
            // class would.
            Assert.Equal(1, summaries.GetForClassAndDateRange(" ", null, null).Single(s => s.PersonId == personId).BorrowedCount);
        }

        [Fact]
        public void ReservationShowsTheBookAndBorrowerUntilALoanTakesItUp()
        {
            // The class row gives the reservation view its class description.
            AddClass("9D", "Y9D", 9);
            AddBook("9780000000042", "Comets", "C3001");
            // The subject row for class 500 Science, the class and subject AddBook gives every
            // book.
            new RefSubjectRepository(Db()).Insert(new RefSubject { ClassCode = "500", SubjectDescription = "Science", DateCreated = Today, CreatedBy = "test" });
            long personId = AddBorrower("Dale", "9D");
            var reservations = new ReservationRepository(Db());

            // TrnId 0: no loan has taken the reservation up yet.
            long resId = reservations.Insert(new Reservation { Isbn = "9780000000042", PersonId = personId, ReserveStartDate = Today, TrnId = 0, DateCreated = Today, CreatedBy = "test" });

            var view = reservations.GetForBorrower(personId).Single();
            Assert.Equal(resId, view.ResId);
            Assert.Equal("Comets", view.Title);
            Assert.Equal("9D", view.ClsCode);
            Assert.Equal("Class 9D", view.ClsDescription);
            // Until taken up, it is listed among reservations not on loan.
            Assert.Contains(reservations.GetAllNotOnLoan(), r => r.ResId == resId);

            // The reservation is taken up by the new loan's TrnId, after which it is no longer
            // listed.
            reservations.TakeUp(resId, AddLoan("C3001", personId, "9D"));
            Assert.DoesNotContain(reservations.GetAllNotOnLoan(), r => r.ResId == resId);
        }

        [Fact]
        public void ReviewOfABorrowedBookTakesItOffTheNotReviewedList()
        {
            AddBook("9780000000059", "Glaciers", "C4001");
            long personId = AddBorrower("Eden", "10E");
            AddLoan("C4001", personId, "10E");
            var notReviewed = new BorrowedNotReviewedViewModelRepository(Db());
            // Borrowed and not reviewed: the book is listed for the borrower, and the borrower for
            // the ISBN.
            Assert.Equal("Glaciers", notReviewed.GetAllForPerson(personId).Single().Title);
            Assert.Single(new BorrowerRepository(Db()).GetAllUnreviewedForIsbn("9780000000059"));

            // Submitted but not yet approved, so it shows in that list below.
            long reviewId = new ReviewRepository(Db()).Add(new Review { Isbn = "9780000000059", PersonId = personId, BorrowerName = "Eden", ClsCode = "10E", YearCode = "Y10", Comments = "Cold", Submitted = true, DateCreated = Today, CreatedBy = "test" });

            Assert.Empty(notReviewed.GetAllForPerson(personId));
            Assert.Empty(new BorrowerRepository(Db()).GetAllUnreviewedForIsbn("9780000000059"));
            Assert.Equal(reviewId, new ReviewViewModelRepository(Db()).GetAllSubmittedButNotApproved().Single(r => r.Isbn == "9780000000059").ReviewId);

            // Borrowed again, the book's review is still listed once.
            AddLoan("C4001", personId, "10E");
            // Exactly one review id for class 10E, though the book now has two loans.
            Assert.Equal(new[] { reviewId }, new ReviewRepository(Db()).GetReviewsFor(null, null, "10E").Select(r => r.ReviewId));
        }

        /// <summary>
        /// On a database of its own, as the shared one holds copies whose status has no row and so
        /// no IsActive to read.
        /// </summary>
        [Fact]
        public void BookUsageWithNoDatesLibraryOrLocationIsReadWhole()
        {
            // The shared connection string with only Data Source changed to a fresh file named
            // "usage", so the account settings carry over.
            string db = new OleDbConnectionStringBuilder { ConnectionString = ConnectionHelper.GetConnectionString(), DataSource = TestFiles.NewDatabase("usage") }.ConnectionString;
            // Each of the four repositories gets its own connection to that file.
            var usage = new RefBookTransViewManager(new RefBookTransViewRepository(new OleDbConnection(db)), new RefBookTransViewByGenderRepository(new OleDbConnection(db)),
                new RefBookTransViewBySchoolYearRepository(new OleDbConnection(db)), new RefBookTransViewBySchoolYearGenderRepository(new OleDbConnection(db)));

            // With no loans in the fresh database, every breakdown is empty rather than failing
            // when no dates, library or location are given.
            Assert.Empty(usage.GetForDateRangeAndLocation(null, null, null, null));
            Assert.Empty(usage.GetForDateRangeAndLocationByGender(null, null, null, null));
            Assert.Empty(usage.GetForDateRangeAndLocationBySchoolYear(null, null, null, null));
            Assert.Empty(usage.GetForDateRangeAndLocationBySchoolYearGender(null, null, null, null));
        }

        [Fact]
        public void StockTakeListsTheScannedCopyAnUnknownScanAndTheMissingOne()
        {
            // Two copies, both moved to location ST5, where the stock take happens.
            AddBook("9780000000066", "Deserts", "C5001", "C5002");
            new CatalogueRepository(Db()).MoveBook("C5001", "MAIN", "ST5", Today, "test");
            new CatalogueRepository(Db()).MoveBook("C5002", "MAIN", "ST5", Today, "test");
            // The last argument is null: nothing here completes the stock take.
            var manager = new StockTakeManager(new StockTakeLocationRepository(Db()), new StockTakeInputRepository(Db()), new StockTakeInputViewModelRepository(Db()),
                new CatalogueRepository(Db()), NewUnitOfWork(), new StockMissingViewRepository(Db()), History(), new BdCatalogueStatusRepository(Db()), null);

            long stlId = manager.InsertLocation(new StockTakeLocation { LibraryCode = "MAIN", LocnCode = "ST5" });
            // C5001 is a known copy; X5999 matches no copy.
            manager.AddOrUpdateInputs(new[] { new StockTakeInput { StlId = stlId, Barcode = "C5001" }, new StockTakeInput { StlId = stlId, Barcode = "X5999" } });

            // Titles in input order: the known copy gives its book's title, the unknown scan null.
            Assert.Equal(new[] { "Deserts", null }, manager.GetAllInputsForLocation(stlId).Select(i => i.Title));
            // C5002 is at ST5 but was not scanned, so it is the one missing item.
            Assert.Equal("C5002", manager.GetAllMissingItems(stlId).Single().Barcode);
        }

        [Fact]
        public void CompletedStockTakeMovesItsScannedCopiesThereAndMakesTheWithdrawnOneActive()
        {
            AddBook("9780000000073", "Oceans", "C6001", "C6002");
            // A status with SearchInd false, given to copy C6002 below.
            new BdCatalogueStatusRepository(Db()).Insert(new BdCatalogueStatus { CatStsCode = "STOFF", Description = "Withdrawn", SearchInd = false, DateCreated = Today, CreatedBy = "test" });
            new CatalogueRepository(Db()).UpdateStatus("C6002", "STOFF", Today, "test");
            // A real transaction processor this time, which completing a stock take is given; its
            // last two arguments are null.
            var trans = new TransactionProcessorLogic(new TransRepository(Db()), new TransRenewalRepository(Db()), new TransNoteRepository(Db()), new TransViewRepository(Db()),
                new CatalogueRepository(Db()), new CatalogueViewRepository(Db(), new CatalogueTagViewRepository(Db())), new BdCatalogueStatusRepository(Db()),
                new BorrowerRepository(Db()), new BdClassRepository(Db()), new ReservationRepository(Db()), null, null);
            var manager = new StockTakeManager(new StockTakeLocationRepository(Db()), new StockTakeInputRepository(Db()), new StockTakeInputViewModelRepository(Db()),
                new CatalogueRepository(Db()), NewUnitOfWork(), new StockMissingViewRepository(Db()), History(), new BdCatalogueStatusRepository(Db()), trans);

            // Two locations are added in one call; the test picks ST6 from the unprocessed ones.
            manager.AddOrUpdateLocations(new[] { new StockTakeLocation { LibraryCode = "MAIN", LocnCode = "ST6" }, new StockTakeLocation { LibraryCode = "MAIN", LocnCode = "ST7" } });
            long stlId = manager.GetAllUnprocessedLocations().Single(l => l.LocnCode == "ST6").StlId;
            manager.InsertInput(new StockTakeInput { StlId = stlId, Barcode = "C6001" });
            manager.InsertInput(new StockTakeInput { StlId = stlId, Barcode = "C6002" });
            // C6999 matches no copy, so the catalogue gains no row from it.
            manager.InsertInput(new StockTakeInput { StlId = stlId, Barcode = "C6999" });
            manager.CompleteAllAtLocation(stlId);

            // Sorted for the comparison: both scanned copies are now at ST6; C6001 keeps status
            // "1" and the withdrawn C6002 becomes "ACTIVE".
            Assert.Equal(new[] { "C6001 ST6 1", "C6002 ST6 ACTIVE" }, new CatalogueViewRepository(Db(), new CatalogueTagViewRepository(Db())).GetAllForIsbn("9780000000073")
                .Select(c => c.Barcode + " " + c.LocnCode + " " + c.CatStsCode).OrderBy(c => c));
        }

        [Fact]
        public void TermAndHolidayAreFoundForADateTheyCover()
        {
            var terms = new SchoolTermManager(new SchoolTermRepository(Db()), NewUnitOfWork(), History());
            var holidays = new HolidayManager(new HolidayRepository(Db()), History(), NewUnitOfWork());

            // Fixed dates, independent of Today: the term runs 1 September to 19 December 2031.
            long termId = terms.Insert(new SchoolTerm { Description = "Autumn", DateFrom = new DateTime(2031, 9, 1), DateTo = new DateTime(2031, 12, 19), DateCreated = Today, CreatedBy = "test" });
            long holidayId = holidays.Insert(new Holiday { Description = "Half term", DateFrom = new DateTime(2031, 10, 27), DateTo = new DateTime(2031, 10, 31), BeforeAfter = "B", DateCreated = Today, CreatedBy = "test" });

            // 28 October 2031 falls inside both the term and the half-term holiday.
            Assert.Equal(termId, terms.GetForDate(new DateTime(2031, 10, 28)).SchoolTermId);
            Assert.Equal(holidayId, holidays.GetForDate(new DateTime(2031, 10, 28)).HolidayId);
            // 5 January 2032 is after the term ends, so no term is found.
            Assert.Null(terms.GetForDate(new DateTime(2032, 1, 5)));
            // 3 November 2031 is after the holiday's last day, 31 October.
            Assert.Null(holidays.GetForDate(new DateTime(2031, 11, 3)));

            var term = terms.Get(termId);
            term.UpdatedBy = "test";
            terms.Update(term);
            // Both the insert and the update wrote a history row for SchoolTerm today; sorting
            // puts Insert before Update.
            Assert.Equal(new[] { "Insert School Term added", "Update School Term updated" }, new ActivityHistoryRepository(Db()).GetAllForDates(Today, Today)
                .Where(h => h.TableName == nameof(SchoolTerm)).Select(h => h.Operation + " " + h.Description).OrderBy(h => h));
        }

        [Fact]
        public void UserExtraDetailsAreAddedThenUpdatedOnTheSecondSave()
        {
            // Only the history, unit of work and user-extra repository are given.
            var users = new UserManager(null, History(), NewUnitOfWork(), new UserExtraRepository(Db()));

            users.SaveUserExtra(new UserExtra { Username = "ADA", EmailAddress = "ada@school.example" });
            users.SaveUserExtra(new UserExtra { Username = "BEN", ClsCodeDefault = "7B" });
            // A second save for ADA replaces both the email address and the default class.
            users.SaveUserExtra(new UserExtra { Username = "ADA", EmailAddress = "ada.l@school.example", ClsCodeDefault = "7A" });

            Assert.Equal("ada.l@school.example 7A", users.GetUserExtra("ADA").EmailAddress + " " + users.GetUserExtra("ADA").ClsCodeDefault);
            // BEN's row is untouched by ADA's update.
            Assert.Equal("7B", users.GetUserExtra("BEN").ClsCodeDefault);
        }

        [Fact]
        public void ChecklistTaskIsReadWithItsRepeatPeriod()
        {
            var periods = new CheckListRepeatPeriodManager(new CheckListRepeatPeriodRepository(Db()), new CheckListTaskRepository(Db()), History(), NewUnitOfWork());
            periods.Insert(new CheckListRepeatPeriod { RepeatPeriodCode = "TERMLY", Description = "Each term", MonthsToAdd = 4, DateCreated = Today, CreatedBy = "test" });
            // The task goes in through the repository directly, naming the period just inserted.
            long taskId = new CheckListTaskRepository(Db()).Insert(new CheckListTask { Description = "Count the stock", RepeatPeriodCode = "TERMLY", DueDate = Today, DateCreated = Today, CreatedBy = "test" });
            var tasks = new CheckListTaskManager(new CheckListTaskRepository(Db()), new CheckListRepeatPeriodRepository(Db()), NewUnitOfWork(), History(), null, null);

            Assert.Equal(4, periods.Get("TERMLY").MonthsToAdd);
            Assert.Equal("Count the stock", tasks.Get(taskId).Description);
            Assert.Equal("TERMLY", tasks.Get(taskId).RepeatPeriodCode);

            // A period whose history entry cannot be written is not kept either.
            var history = new Mock<IActivityHistoryLogic>();
            // It.IsAny on all seven arguments, so any history write throws.
            history.Setup(h => h.AddActivityHistory(It.IsAny<DateTime>(), It.IsAny<string>(), It.IsAny<string>(), It.IsAny<string>(), It.IsAny<string>(), It.IsAny<bool>(), It.IsAny<string>()))
                .Throws(new InvalidOperationException("no history"));
            var failing = new CheckListRepeatPeriodManager(new CheckListRepeatPeriodRepository(Db()), new CheckListTaskRepository(Db()), history.Object, NewUnitOfWork());
            Assert.Throws<InvalidOperationException>(() => failing.Insert(new CheckListRepeatPeriod { RepeatPeriodCode = "YEARLY", Description = "Each year", MonthsToAdd = 12, DateCreated = Today, CreatedBy = "test" }));
            // Read back through the first manager, on another unit of work and connection.
            Assert.Null(periods.Get("YEARLY"));
        }

        [Fact]
        public void StaffAccountsAndRolesAreListedOverOdbc()
        {
            // An ODBC connection to the user-account store, with its rows written as raw SQL.
            using (var connection = OdbcConnectionHelper.CreateConnection())
            {
                connection.Open();
                new System.Data.Odbc.OdbcCommand("INSERT INTO sysUsers VALUES ('LIBRARIAN', 'STAFF')", connection).ExecuteNonQuery();
                // A multi-row VALUES list: GUEST has a 0 and no sysUsers row.
                new System.Data.Odbc.OdbcCommand("INSERT INTO systems VALUES ('LIBRARIAN', 1), ('STAFF', 1), ('GUEST', 0)", connection).ExecuteNonQuery();
            }
            var manager = new UserAccountManager(new UserAccountRepository(OdbcConnectionHelper.CreateConnection()), new UnitOfWorkOdbc(OdbcConnectionHelper.CreateConnection()), History());

            // Only the LIBRARIAN row is an account, with role STAFF.
            Assert.Equal("STAFF", manager.GetAll().Single().RoleName);
            Assert.True(manager.UserExists("LIBRARIAN"));
            Assert.False(manager.UserExists("GUEST"));
            // LIBRARIAN and STAFF are listed as roles in that order; GUEST is not.
            Assert.Equal(new[] { "LIBRARIAN", "STAFF" }, manager.GetAllRoles().Select(r => r.Name));
        }

        /// <summary>
        /// Parameters bind by position, whatever their names; SELECT @@IDENTITY gives the id of the
        /// insert just run on the command's connection, also inside a transaction with other inserts.
        /// </summary>
        [Fact]
        public void UpdateBindsByPositionAndEachInsertReadsItsOwnIdentity()
        {
            var tags = new TagRepository(Db());
            tags.Add(new Tag { TagCode = "SEA", Description = "Sea", DateCreated = Today, CreatedBy = "test" });
            // The update's values must land in the right columns, whatever the parameter names.
            tags.Update(new Tag { TagCode = "SEA", Description = "Sea and shore", LastUpdated = Today, UpdatedBy = "test" });
            Assert.Equal("Sea and shore", tags.GetAll().Single(t => t.TagCode == "SEA").Description);

            var unitOfWork = NewUnitOfWork();
            var notes = new TransNoteRepository(Db());
            var history = new ActivityHistoryRepository(Db());
            // Both repositories are added to the unit of work, so DoTransaction runs their inserts
            // inside one transaction.
            unitOfWork.AddRepository(notes);
            unitOfWork.AddRepository(history);
            long first = 0, second = 0;
            unitOfWork.DoTransaction(() =>
            {
                first = notes.Insert(new TransNote { TrnId = 99001, NoteType = TransNote.NoteTypeUser, Notes = "first", DateCreated = Today, CreatedBy = "test" });
                // A history insert between the two notes: the second note's id must be its own,
                // not the history row's.
                history.Insert(new ActivityHistory { HistoryDate = Today, Description = "between", CreatedBy = "test" });
                second = notes.Insert(new TransNote { TrnId = 99001, NoteType = TransNote.NoteTypeUser, Notes = "second", DateCreated = Today, CreatedBy = "test" });
            });

            // Keyed by note id: if either insert had returned another row's id, the lookups below
            // would throw KeyNotFoundException. TrnId 99001 has no loan row.
            var stored = notes.GetAllForTrnId(99001).ToDictionary(n => n.TrnNoteId, n => n.Notes);
            Assert.Equal("first", stored[first]);
            Assert.Equal("second", stored[second]);
        }
    }
}
