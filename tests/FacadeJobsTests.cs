/*
 * Integration tests that drive the library's facade managers against a real OleDb database. A
 * lazily run seed inserts the shared lookup rows: library, shelf and quarantine locations, two
 * catalogue statuses, a year and a class. Small helpers insert books, copies, borrowers and loans
 * through repositories. Factory methods wire each manager to fresh repositories, each on its own
 * connection. Each test uses its own ISBNs and barcodes and filters results down to its own rows,
 * because the data sits alongside rows from other tests. The demo-data test is the exception and
 * builds a separate database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrenor.Zaldevex.Data.OleDb;
using Syrenor.Zaldevex.Data.OleDb.Helpers;
using Syrenor.Zaldevex.Facade;
using Syrenor.Zaldevex.Facade.Resources;
using Syrenor.Zaldevex.Logic;
using Syrenor.Zaldevex.Model;
using Xunit;

namespace Zaldevex.Tests
{
    /// <summary>
    /// The library jobs whose facade managers no other test goes through: loan summaries and the
    /// dashboard (L2), classes and years (L3), the copy enquiry, tags, inactive items and reviews
    /// (L5, L11), book search and recommendations (L6), subjects (L7), quarantine (L8), the library
    /// map and book usage (L12), the backup log and demo data (L15); each manager joined with the
    /// real logic classes, 005's repositories, UnitOfWork and ConfigManager.
    /// </summary>
    public class FacadeJobsTests
    {
        /// <summary>
        /// Read once when the type is first used, so every test in a run dates its rows, and its
        /// expected dates, from the same day.
        /// </summary>
        private static readonly DateTime Today = DateTime.Today;

        /// <summary>
        /// Library FJ with a shelf and the quarantine location, a status copies can be searched in
        /// and one they cannot, and class FJC of a year whose number no other test uses.
        /// </summary>
        private static readonly Lazy<bool> Lookups = new Lazy<bool>(() =>
        {
            // Lazy<T> built from a delegate is thread-safe by default, so this block runs once
            // even with parallel test classes. If it throws, the exception is cached, and every
            // test in the class then fails with that same error.
            TestFiles.EnsureDatabase();
            new BdLibraryRepository(Db()).Insert(new BdLibrary { LibraryCode = "FJ", Description = "Facade jobs", DateCreated = Today, CreatedBy = "test" });
            new LibraryLocationRepository(Db()).Insert(new LibraryLocation { LibraryCode = "FJ", LocnCode = "SHELF", Description = "Shelf", DateCreated = Today, CreatedBy = "test" });
            new LibraryLocationRepository(Db()).Insert(new LibraryLocation { LibraryCode = "FJ", LocnCode = "QRN", Description = "Quarantine", DateCreated = Today, CreatedBy = "test" });
            // FJ has SearchInd set, so its copies count as active and can be quarantined. FJOFF
            // leaves SearchInd at its default and is the status the inactive-item, book-search and
            // quarantine tests rely on being excluded.
            new BdCatalogueStatusRepository(Db()).Insert(new BdCatalogueStatus { CatStsCode = "FJ", Description = "On shelf", SearchInd = true, DateCreated = Today, CreatedBy = "test" });
            new BdCatalogueStatusRepository(Db()).Insert(new BdCatalogueStatus { CatStsCode = "FJOFF", Description = "Off shelf", DateCreated = Today, CreatedBy = "test" });
            // YearNo 61 matches the YearNo that AddLoan writes on each loan, so loans and the year
            // agree.
            new BdYearRepository(Db()).Insert(new BdYear { YearCode = "FJY", Description = "Year 61", YearNo = 61, DateCreated = Today, CreatedBy = "test" });
            new BdClassRepository(Db()).Insert(new BdClass { ClsCode = "FJC", Description = "Class FJ", YearCode = "FJY", DateCreated = Today, CreatedBy = "test" });
            return true;
        });

        /// <summary>
        /// xUnit builds a new instance for each test, so this check runs before every test and
        /// forces the seed before any row that refers to FJ, FJC or FJY is inserted.
        /// </summary>
        public FacadeJobsTests()
        {
            Assert.True(Lookups.Value);
        }

        /// <summary>
        /// Every call opens a new connection, so each repository and UnitOfWork below gets its own
        /// rather than sharing one.
        /// </summary>
        private static OleDbConnection Db() => ConnectionHelper.CreateConnection();

        private static ActivityHistoryLogic History() => new ActivityHistoryLogic(new ActivityHistoryRepository(Db()));

        private static ConfigManager Config() => new ConfigManager(new SysConfigRepository(Db()), new AppConfigRepository(Db()), new UnitOfWork(Db()));

        /// <summary>
        /// Inserts the reference book, then one copy per barcode at FJ/SHELF, all in the given
        /// status. With no barcodes the book has no copies. A test that needs copies in different
        /// statuses inserts the extra copy directly.
        /// </summary>
        private static void AddBook(string isbn, string classCode, string status, params string[] barcodes)
        {
            new RefBookRepository(Db()).InsertBook(new RefBook { Isbn = isbn, Title = "Book " + isbn, Author = "Author", ClassCode = classCode, SubjectDescription = "Jobs", DateCreated = Today, CreatedBy = "test" });
            foreach (var barcode in barcodes)
            {
                new CatalogueRepository(Db()).Insert(new Catalogue { Isbn = isbn, Barcode = barcode, LibraryCode = "FJ", LocnCode = "SHELF", CatStsCode = status, SourceLibrary = "", DateCreated = Today, CreatedBy = "test" });
            }
        }

        /// <summary>
        /// Returns the id that Insert gives back; tests pass it as the loan's PersonId.
        /// </summary>
        private static long AddBorrower(string surname) =>
            new BorrowerRepository(Db()).Insert(new Borrower { Surname = surname, FirstNames = "Fay", Gender = "F", ClsCode = "FJC", DateCreated = Today, CreatedBy = "test" });

        /// <summary>
        /// Loans run for 14 days: DueDate is Today + 14 − daysAgo. For example, daysAgo 20 gives a
        /// loan due 6 days ago, and daysAgo 14 gives one due today. The lost and returned flags
        /// stamp DateLost or DateReturned with Today.
        /// </summary>
        private static long AddLoan(string barcode, long personId, int daysAgo, bool damaged = false, bool lost = false, bool returned = false) =>
            new TransRepository(Db()).Insert(new Trans { Barcode = barcode, PersonId = personId, ClsCode = "FJC", YearCode = "FJY", YearNo = 61, Gender = "F", Surname = "Loaner",
                DateBorrowed = Today.AddDays(-daysAgo), DueDate = Today.AddDays(14 - daysAgo), Damaged = damaged, DateLost = lost ? Today : (DateTime?)null,
                DateReturned = returned ? Today : (DateTime?)null, DateCreated = Today, CreatedBy = "test" });

        /// <summary>
        /// Takes the keyword logic as a parameter so that RefBooks can hand the same instance to
        /// both BookLogic and RefBookManager.
        /// </summary>
        private static BookLogic Books(RefKeywordLogic keywords) =>
            new BookLogic(new RefSubjectRepository(Db()), new RefSeriesRepository(Db()), new RefPublisherRepository(Db()), new RefBookRepository(Db()),
                new BdFilterWordRepository(Db()), new CatalogueRepository(Db()), new ReviewRepository(Db()), new CatalogueTagRepository(Db()), new RefBookTagRepository(Db()),
                new CatalogueTagViewRepository(Db()), new BorrowerRepository(Db()), new BdClassRepository(Db()), new ReservationRepository(Db()), new ReviewViewModelRepository(Db()), History(), keywords);

        /// <summary>
        /// Builds its own TransactionManager through Transactions(), so each call yields a fully
        /// separate object graph.
        /// </summary>
        private static ReviewManager Reviews() =>
            new ReviewManager(new ReviewRepository(Db()), new ReviewViewModelRepository(Db()), new BorrowedNotReviewedViewModelRepository(Db()), Transactions(), new UnitOfWork(Db()), History());

        private static RefBookManager RefBooks()
        {
            var keywords = new RefKeywordLogic(new RefKeywordRepository(Db()));
            return new RefBookManager(new AuthorLookupRepository(Db()), new RefBookRepository(Db()), new CatalogueRepository(Db()), Books(keywords), null,
                new AddBooksViewRepository(Db(), new CatalogueTagViewRepository(Db())), History(), new UnitOfWork(Db()), Transactions(), Reviews(),
                new ReservationManager(new ReservationRepository(Db()), new BorrowerRepository(Db()), new UnitOfWork(Db()), History(), new ReservationLogic(new ReservationRepository(Db()))),
                new BdFilterWordRepository(Db()), new CatalogueSpineLabelLogic(new CatalogueSpineLabelRepository(Db()), new CatalogueRepository(Db()), new RefSubjectRepository(Db())),
                Config(), keywords, new IllustratorLookupRepository(Db()));
        }

        /// <summary>
        /// The same fee-paid logic instance goes into both the processor logic and the manager.
        /// </summary>
        private static TransactionManager Transactions()
        {
            var feePaid = new BorrowerFeePaidLogic(new BorrowerFeePaidRepository(Db()));
            var logic = new TransactionProcessorLogic(new TransRepository(Db()), new TransRenewalRepository(Db()), new TransNoteRepository(Db()), new TransViewRepository(Db()),
                new CatalogueRepository(Db()), new CatalogueViewRepository(Db(), new CatalogueTagViewRepository(Db())), new BdCatalogueStatusRepository(Db()),
                new BorrowerRepository(Db()), new BdClassRepository(Db()), new ReservationRepository(Db()), feePaid, Config());
            return new TransactionManager(logic, new TransRepository(Db()), new TransViewRepository(Db()), new TransTotalsRepository(Db()), null, new UnitOfWork(Db()),
                new TransNoteRepository(Db()), new CatalogueRepository(Db()), Config(), feePaid, History());
        }

        private static CatalogueManager Catalogue() =>
            new CatalogueManager(new InactiveItemsLogic(new CatalogueViewRepository(Db(), new CatalogueTagViewRepository(Db())), new BdCatalogueStatusRepository(Db())),
                new CatalogueRepository(Db()), new CatalogueViewRepository(Db(), new CatalogueTagViewRepository(Db())), new RefBookRepository(Db()), new BdLibraryRepository(Db()),
                new LibraryLocationRepository(Db()), new BdCatalogueStatusRepository(Db()), new ReservationRepository(Db()), Transactions(), new BdClassRepository(Db()));

        private static QuarantineManager Quarantine() =>
            new QuarantineManager(new BookQuarantineViewModelRepository(Db()), new UnitOfWork(Db()),
                new QuarantineLogic(new BookQuarantineRepository(Db()), new CatalogueRepository(Db()), Config(), new BookQuarantineViewModelRepository(Db())),
                new CatalogueRepository(Db()), new BdCatalogueStatusRepository(Db()), new RefBookRepository(Db()));

        private static DashboardManager Dashboard() =>
            new DashboardManager(new TransViewRepository(Db()), new DashboardLogic(new UnitOfWork(Db()), new TransViewRepository(Db()), new TransNoteRepository(Db())));

        /// <summary>
        /// Reads the copy's stored location through a newly built manager, so the quarantine tests
        /// see what was written, not an in-memory value.
        /// </summary>
        private static string Location(string barcode) => Catalogue().GetUsingBarcode(barcode).LocnCode;

        /// <summary>
        /// A blank year code is no filter.
        /// </summary>
        [Fact]
        public void LoanSummaryCountsABorrowersLoansInTheDatesAndListsThoseWithLateDamagedOrLostLoans()
        {
            // Timeline for the 30-day window: FJ1001 (3 days, damaged), FJ1002 (20 days, open, due
            // 6 days ago), FJ1003 (25 days, lost) and FJ1004 (40 days, outside the window). The
            // other borrower's FJ1005 was due 6 days ago and returned today, which makes it late.
            AddBook("9780000061001", "590", "FJ", "FJ1001", "FJ1002", "FJ1003", "FJ1004", "FJ1005");
            long personId = AddBorrower("Summers");
            long otherId = AddBorrower("Winters");
            AddLoan("FJ1001", personId, 3, damaged: true);
            long overdue = AddLoan("FJ1002", personId, 20);
            AddLoan("FJ1003", personId, 25, lost: true);
            AddLoan("FJ1004", personId, 40);
            AddLoan("FJ1005", otherId, 20, returned: true);
            var summaries = new TransSummaryViewManager(new TransSummaryViewRepository(Db()));
            var dashboard = Dashboard();
            // Keeps only this test's two borrowers, so summary rows from other tests' data do not
            // change the arrays compared below. PersonId is nullable, hence long?[].
            long?[] Listed(IEnumerable<TransSummaryView> rows) => rows.Select(s => s.PersonId).Where(id => id == personId || id == otherId).ToArray();

            // Single fails unless the class and date filter gives exactly one row for this
            // borrower.
            var summary = summaries.GetForClassAndDateRange("FJC", Today.AddDays(-30), Today).Single(s => s.PersonId == personId);

            // The loan rows carry the surname "Loaner", so this name must come from the borrower
            // record, formatted as "Surname, FirstNames".
            Assert.Equal("Summers, Fay", summary.PupilName);
            Assert.Equal("Year 61", summary.YearDescription);
            // Within the 30 days, 3 loans are counted (FJ1004 at 40 days falls outside): 1 damaged
            // and 1 lost.
            Assert.Equal(new[] { 3, 1, 1 }, new[] { summary.BorrowedCount, summary.DamagedCount, summary.LostCount });
            // Widening the start to 50 days ago and passing null as the end brings FJ1004 in,
            // giving 4.
            Assert.Equal(4, summaries.GetAllForDateRange(Today.AddDays(-50), null).Single(s => s.PersonId == personId).BorrowedCount);
            Assert.Contains(dashboard.GetBooksOverdue(), t => t.TrnId == overdue);
            Assert.Equal(3, dashboard.GetAllForDates(Today.AddDays(-30), Today).Count(t => t.PersonId == personId));
            // Only the other borrower counts as late: their loan came back after its due date. The
            // first borrower's open, overdue FJ1002 does not put them in this list.
            Assert.Equal(new long?[] { otherId }, Listed(summaries.GetAllLate(Today.AddDays(-30), Today, "FJ", " ", "FJC")));
            Assert.Equal(new long?[] { personId }, Listed(summaries.GetAllDamaged(Today.AddDays(-30), Today, "FJ", " ", "FJC")));
            Assert.Equal(new long?[] { personId }, Listed(summaries.GetAllLost(Today.AddDays(-30), Today, "FJ", " ", "FJC")));
        }

        [Fact]
        public void DashboardListsOpenLoansJustDueAndLateByDaysAndThoseAMonthLateAsLost()
        {
            // FJ8001 was borrowed 50 days ago and is due 36 days ago; FJ8002 is due today; FJ8003
            // is due 6 days ago. FJ8004 is also 50 days old but has DateLost set.
            AddBook("9780000061087", "590", "FJ", "FJ8001", "FJ8002", "FJ8003", "FJ8004");
            long personId = AddBorrower("Tardy");
            AddLoan("FJ8001", personId, 50);
            AddLoan("FJ8002", personId, 14);
            AddLoan("FJ8003", personId, 20);
            AddLoan("FJ8004", personId, 50, lost: true);
            var dashboard = Dashboard();

            var late = dashboard.GetLateBooks().Where(t => t.PersonId == personId).ToList();

            // For this borrower, the late list comes back in ascending days-overdue order and
            // leaves out the loan already marked lost.
            Assert.Equal(new[] { "FJ8002", "FJ8003", "FJ8001" }, late.Select(t => t.Barcode));
            Assert.Equal(new int?[] { 0, 6, 36 }, late.Select(t => t.DaysOverdue));
            // The lost list holds the open loan 36 days overdue. FJ8004, which has DateLost set,
            // is not in it.
            Assert.Equal("FJ8001", dashboard.GetLostBooks().Single(t => t.PersonId == personId).Barcode);
        }

        /// <summary>
        /// A reader with no loans gets none.
        /// </summary>
        [Fact]
        public void RecommendationsAreOtherReadersBooksInTheReadersFictionStrandAndDeweyCategory()
        {
            // FJFIC is a fiction subject; FJ5.1 is not. FJ5.12 is given no subject row of its own.
            new RefSubjectRepository(Db()).Insert(new RefSubject { ClassCode = "FJFIC", SubjectDescription = "Jobs", FictionInd = true, DateCreated = Today, CreatedBy = "test" });
            new RefSubjectRepository(Db()).Insert(new RefSubject { ClassCode = "FJ5.1", SubjectDescription = "Jobs", DateCreated = Today, CreatedBy = "test" });
            AddBook("9780000061094", "FJFIC", "FJ", "FJ9001");
            AddBook("9780000061100", "FJ5.1", "FJ", "FJ9002");
            AddBook("9780000061117", "FJFIC", "FJ", "FJ9003");
            AddBook("9780000061124", "FJ5.12", "FJ", "FJ9004");
            long reader = AddBorrower("Reader");
            long other = AddBorrower("Other");
            // The reader borrowed one fiction book and one FJ5.1 book. The other borrower, of the
            // same gender, borrowed a different fiction book and the FJ5.12 book.
            AddLoan("FJ9001", reader, 2);
            AddLoan("FJ9002", reader, 2);
            AddLoan("FJ9003", other, 9);
            AddLoan("FJ9004", other, 9);
            var recommendations = new RecommendationManager(new RecommendationLogic(new BorrowerRepository(Db()), new TransViewRepository(Db()), new RefBookRepository(Db()),
                Books(new RefKeywordLogic(new RefKeywordRepository(Db()))), new BdClassRepository(Db()), new BdYearRepository(Db())));

            var forReader = recommendations.GetRecommendationsFor(reader).OrderBy(r => r.Isbn).ToList();

            // Only the other reader's books are suggested; the reader's own two loans are not. The
            // FJ5.12 book matches through the category of the reader's FJ5.1 book.
            Assert.Equal(new[] { "9780000061117", "9780000061124" }, forReader.Select(r => r.Isbn));
            Assert.Equal(new[] { "in the same dewey strand and your gender", "in the same ddc category and your gender" }, forReader.Select(r => r.ReasonWhySuggested));
            Assert.Equal(new[] { 2, 2 }, forReader.Select(r => r.Score));
            Assert.Empty(recommendations.GetRecommendationsFor(AddBorrower("Newcomer")));
        }

        [Fact]
        public void CopyEnquiryShowsWhoHasTheCopyAndTheBooksTagIsListedOnEachCopy()
        {
            // Two copies of one book, with only FJ2001 on loan.
            AddBook("9780000061018", "590", "FJ", "FJ2001", "FJ2002");
            AddLoan("FJ2001", AddBorrower("Enquirer"), 2);
            var tags = new TagManager(new CatalogueTagViewRepository(Db()), new TagRepository(Db()), new RefBookTagRepository(Db()), new CatalogueTagRepository(Db()), History(), new UnitOfWork(Db()));
            tags.AddTag(new Tag { TagCode = "FJTAG", Description = "Jobs", DateCreated = Today, CreatedBy = "test" });
            tags.AddRefBookTag(new RefBookTag { Isbn = "9780000061018", Tag = "FJTAG", DateCreated = Today, CreatedBy = "test" });

            var onLoan = Catalogue().BookQuery("FJ2001");
            // The status description stays "On shelf" while the copy is on loan: it is the
            // catalogue status, not the loan state. The class description comes from the open
            // loan.
            Assert.Equal(new[] { "Book 9780000061018", "Facade jobs", "Shelf", "On shelf", "Class FJ" },
                new[] { onLoan.Title, onLoan.LibraryDescription, onLoan.LocnDescription, onLoan.CatStsDescription, onLoan.BorrowerClsDescription });
            // The copy with no open loan has no borrower class, and an unknown barcode returns
            // null rather than throwing.
            Assert.Null(Catalogue().BookQuery("FJ2002").BorrowerClsCode);
            Assert.Null(Catalogue().BookQuery("FJ2999"));
            // A tag set on the ISBN is listed once for each of the book's copies.
            Assert.Equal(new[] { "FJ2001", "FJ2002" }, tags.GetAllTagsForIsbn("9780000061018").Select(t => t.Barcode).OrderBy(b => b));
            Assert.True(tags.RefBookTagExistsForBarcode("FJ2002", "FJTAG"));
        }

        [Fact]
        public void CopiesInAStatusThatIsNotActiveAreTheItemsToMakeActive()
        {
            AddBook("9780000061131", "590", "FJOFF", "FJ7001", "FJ7002");
            AddBook("9780000061148", "590", "FJ", "FJ7003");

            // FJOFF is not searchable, so both of its copies are listed and the FJ copy FJ7003 is
            // not. The StartsWith filter ignores other tests' inactive copies.
            Assert.Equal(new[] { "FJ7001", "FJ7002" }, Catalogue().GetItemsToMakeActive().Select(c => c.Barcode).Where(b => b.StartsWith("FJ700")).OrderBy(b => b));
        }

        [Fact]
        public void BookWithAReviewIsNotDeletedAndOneWithoutIs()
        {
            AddBook("9780000061155", "590", "FJ", "FJ7101");
            AddBook("9780000061162", "590", "FJ", "FJ7102");
            long critic = AddBorrower("Critic");
            Reviews().AddReviewOrUpdateComments(new Review { Isbn = "9780000061155", PersonId = critic, BorrowerName = "Fay Critic", ClsCode = "FJC", YearCode = "FJY", Comments = "Gripping" });
            // A second call for the same ISBN and borrower replaces the comments instead of adding
            // a second review, as the Single below shows.
            Reviews().AddReviewOrUpdateComments(new Review { Isbn = "9780000061155", PersonId = critic, BorrowerName = "Fay Critic", ClsCode = "FJC", YearCode = "FJY", Comments = "Gripping still" });

            Assert.Equal("Gripping still", Reviews().GetAllForIsbn("9780000061155").Single().Comments);

            Assert.False(RefBooks().CanDelete("9780000061155", out var message));
            Assert.Equal(FilterConstants.Reviews + FilterConstants.Lock, message);
            // This book has a copy, FJ7102, yet can still be deleted, so a copy alone does not
            // block deletion here.
            Assert.True(RefBooks().CanDelete("9780000061162", out message));
        }

        /// <summary>
        /// A year with classes and loans gives the loans as its reason; an unknown class is none.
        /// </summary>
        [Fact]
        public void ClassAndYearWithBorrowersOrLoansAreNotDeletedAndEmptyOnesAre()
        {
            // FJC2 belongs to the new year FJY2 and has no borrowers or loans.
            new BdYearRepository(Db()).Insert(new BdYear { YearCode = "FJY2", Description = "Year 62", YearNo = 62, DateCreated = Today, CreatedBy = "test" });
            new BdClassRepository(Db()).Insert(new BdClass { ClsCode = "FJC2", Description = "Class FJ2", YearCode = "FJY2", DateCreated = Today, CreatedBy = "test" });
            AddBook("9780000061179", "590", "FJ", "FJ7201");
            AddLoan("FJ7201", AddBorrower("Member"), 2);
            var classes = new BdClassManager(new BdClassRepository(Db()), new BorrowerRepository(Db()), new BdClassViewModelRepository(Db()), History(), new UnitOfWork(Db()),
                new TransRepository(Db()), Config());
            var years = new BdYearManager(new BdYearRepository(Db()), classes, History(), new UnitOfWork(Db()), new TransRepository(Db()));
            string label = Config().GetClassLabel();

            Assert.Equal("Class FJ2", classes.Get("FJC2").Description);
            Assert.Null(classes.Get("FJC9"));
            Assert.False(classes.CanDelete("FJC", out var message));
            // The message is built around the class label read from configuration, so the expected
            // text follows whatever that label is.
            Assert.Equal(Labels.SomeOf + label + ", " + Labels.SomeTransactionsForA + label + ".", message);
            Assert.True(classes.CanDelete("FJC2", out message));
            Assert.False(years.CanDelete("FJY", out message));
            Assert.Equal(BdYearController.YearCannotBeDeletedYearUsedInLedgerEntries, message);
            // FJY2 has no loans, but its class FJC2 still blocks deletion.
            Assert.False(years.CanDelete("FJY2", out message));
            Assert.Equal(BdYearController.YearCannotBeDeletedBdClassExists, message);
            Assert.True(years.CanDelete("FJY9", out message));
        }

        [Fact]
        public void BookSearchFindsABookByItsKeywordWithItsCopiesOnShelfAndOnLoan()
        {
            AddBook("9780000061025", "590", "FJ", "FJ3001", "FJ3002");
            // Inserted directly because AddBook gives every copy the same status; this third copy
            // is off shelf.
            new CatalogueRepository(Db()).Insert(new Catalogue { Isbn = "9780000061025", Barcode = "FJ3003", LibraryCode = "FJ", LocnCode = "SHELF", CatStsCode = "FJOFF", SourceLibrary = "", DateCreated = Today, CreatedBy = "test" });
            AddLoan("FJ3001", AddBorrower("Seeker"), 1);
            new RefKeywordRepository(Db()).Insert(new RefKeyword { Isbn = "9780000061025", Keyword = "fjordland", Source = "user", DateCreated = Today, CreatedBy = "test" });
            var search = new BookSearchManager(new BookSearchViewModelRepository(Db()));

            // The keyword is stored lower case and searched with a capital, so the match ignores
            // case.
            var found = search.GetAllForKeyword("Fjordland").Single();

            Assert.Equal("Book 9780000061025", found.Title);
            // The two FJ copies are active and the FJOFF copy is not; one of the active copies is
            // on loan.
            Assert.Equal(new[] { 2, 1 }, new int[] { found.BooksActiveCount, found.BooksOnLoanCount });
            Assert.Equal("590", search.GetSearchResultForIsbn("9780000061025").DeweyNo);
            Assert.Contains(search.GetAll(), b => b.Isbn == "9780000061025");
        }

        [Fact]
        public void SubjectUsedByABookIsNotDeletedAndAnUnusedOneIs()
        {
            var subjects = new RefSubjectManager(new RefSubjectRepository(Db()), RefBooks(), History(), new UnitOfWork(Db()));
            subjects.AddRefSubjectIfNotExist("FJ1", "Fjords");
            // The repeated call for an existing code and description adds nothing and does not
            // throw.
            subjects.AddRefSubjectIfNotExist("FJ1", "Fjords");
            subjects.AddRefSubjectIfNotExist("FJ2", "Floes");
            new RefBookRepository(Db()).InsertBook(new RefBook { Isbn = "9780000061032", Title = "Fjords", ClassCode = "FJ1", SubjectDescription = "Fjords", DateCreated = Today, CreatedBy = "test" });

            // Get takes one key of the form code|description; the code alone finds nothing.
            Assert.Equal("Floes", subjects.Get("FJ2|Floes").SubjectDescription);
            Assert.Null(subjects.Get("FJ2"));
            // FJ1/Fjords is blocked because the book above uses that class code and description.
            Assert.False(subjects.CanDelete("FJ1", "Fjords", out var message));
            Assert.NotEmpty(message);
            Assert.True(subjects.CanDelete("FJ2", "Floes", out _));
            subjects.Delete("FJ2", "Floes");
            Assert.False(subjects.Exists("FJ2", "Floes"));
            Assert.True(subjects.Exists("FJ1", "Fjords"));
        }

        [Fact]
        public void CopyPutIntoQuarantineIsListedAtTheQuarantineLocationAndGoesBackToItsShelf()
        {
            AddBook("9780000061049", "590", "FJ", "FJ4001");
            var quarantine = Quarantine();
            // An empty string means the barcode may be quarantined; the title comes back through
            // the first out parameter.
            Assert.Equal(string.Empty, quarantine.ValidateBarcodeForAdd("FJ4001", out var title, out _));
            Assert.Equal("Book 9780000061049", title);

            // The date is when the copy may leave quarantine. Ten days ago means it can be
            // released at once.
            long id = quarantine.PutIntoQuarantine("FJ4001", DateTime.Now.AddDays(-10), "test", "Returned wet");

            Assert.Equal("QRN", Location("FJ4001"));
            Assert.StartsWith("Barcode is already in quarantine", quarantine.ValidateBarcodeForAdd("FJ4001", out _, out _));
            var held = quarantine.GetAllInQuarantineCanBeRemoved().Single(q => q.Barcode == "FJ4001");
            // The row keeps the shelf the copy came from, and that is where release returns it.
            Assert.Equal(new object[] { id, "SHELF", "Book 9780000061049" }, new object[] { held.BookQuarantineId, held.OriginalLocnCode, held.Title });
            quarantine.UnQuarantineAll(new[] { held });
            Assert.Equal("SHELF", Location("FJ4001"));
            Assert.DoesNotContain(quarantine.GetAllInQuarantineCanBeRemoved(), q => q.Barcode == "FJ4001");
            // Release stamps DateRemovedFromQuarantine and keeps the row, so it stays in GetAll.
            Assert.NotNull(quarantine.GetAll().Single(q => q.Barcode == "FJ4001").DateRemovedFromQuarantine);
        }

        /// <summary>
        /// A copy held until a later date can't be released, and releasing it with one that is
        /// due leaves both held.
        /// </summary>
        [Fact]
        public void QuarantineRefusesUnknownAndUnsearchableCopiesAndReleasesNoneWhenOneIsNotDue()
        {
            AddBook("9780000061056", "590", "FJ", "FJ5001", "FJ5002");
            AddBook("9780000061063", "590", "FJOFF", "FJ5003");
            var quarantine = Quarantine();
            Assert.Equal("Barcode does not exist", quarantine.ValidateBarcodeForAdd("FJ5999", out _, out _));
            Assert.Equal("Barcode has status which is not able to be quarantined", quarantine.ValidateBarcodeForAdd("FJ5003", out _, out _));

            // FJ5001 is due for release; FJ5002 is held for ten more days.
            quarantine.PutIntoQuarantine("FJ5001", DateTime.Now.AddDays(-10), "test");
            quarantine.PutIntoQuarantine("FJ5002", DateTime.Now.AddDays(10), "test");
            // Taken from GetAll rather than the can-be-removed list, so the not-yet-due copy is
            // included in the batch.
            var both = quarantine.GetAll().Where(q => q.Barcode == "FJ5001" || q.Barcode == "FJ5002").OrderBy(q => q.Barcode).ToList();

            Assert.ThrowsAny<Exception>(() => quarantine.UnQuarantineAll(both));
            // After the failed release, both copies are still at the quarantine location.
            Assert.Equal(new[] { "QRN", "QRN" }, new[] { Location("FJ5001"), Location("FJ5002") });
            Assert.Contains(quarantine.GetAllInQuarantineCanBeRemoved(), q => q.Barcode == "FJ5001");
            Assert.Contains(quarantine.GetAllStillInQuarantine(), q => q.Barcode == "FJ5002");
        }

        [Fact]
        public void LibraryMapShowsTheDeweyBandsAndTheLibrarysLocationsAndUsageCountsItsLoans()
        {
            new BdColourRepository(Db()).Insert(new BdColour { ColourCode = "FJBLUE", ColourNo = 16711680, DateCreated = Today, CreatedBy = "test" });
            // The band 590–599 takes its background and label colours from FJBLUE. The book's
            // class code, 591, falls inside it.
            new BdDeweyColourRepository(Db()).Insert(new BdDeweyColour { DeweyNoFrom = "590", DeweyNoTo = "599", Description = "FJ animals", ColourCode = "FJBLUE", LabelColourCode = "FJBLUE", DateCreated = Today, CreatedBy = "test" });
            AddBook("9780000061070", "591", "FJ", "FJ6001", "FJ6002");
            long personId = AddBorrower("User");
            AddLoan("FJ6001", personId, 2);
            AddLoan("FJ6002", personId, 2);
            var maps = new LibraryMapReportManager(new BdLibraryRepository(Db()), new BdDeweyColourViewModelRepository(Db()), new LibraryLocationRepository(Db()));
            var usage = new RefBookTransViewManager(new RefBookTransViewRepository(Db()), new RefBookTransViewByGenderRepository(Db()),
                new RefBookTransViewBySchoolYearRepository(Db()), new RefBookTransViewBySchoolYearGenderRepository(Db()));

            var map = maps.GetLibraryMaps("FJ").Single();

            Assert.Equal("Facade jobs", map.LibraryDescription);
            Assert.Equal(new[] { "QRN", "SHELF" }, map.LibraryLocations.Select(l => l.LocnCode).OrderBy(l => l));
            // The band's background number is the ColourNo of the colour row it names.
            Assert.Equal(16711680, map.BdDeweyColourViewModels.Single(d => d.Description == "FJ animals").BackgroundColourNo);
            var used = usage.GetForDateRangeAndLocation(Today.AddDays(-7), Today, "FJ", "SHELF").Single(b => b.Isbn == "9780000061070");
            // Two loans of two different copies in the last week at FJ/SHELF give 2 loans and 2
            // books.
            Assert.Equal(new[] { 2, 2 }, new int[] { used.TransCount, used.BookCount });
            // The by-year rows are summed, so the test checks only the total, not how it is split
            // across years.
            Assert.Equal(2, usage.GetForDateRangeAndLocationBySchoolYear(Today.AddDays(-7), Today, "FJ", "SHELF").Where(b => b.Isbn == "9780000061070").Sum(b => b.TransCount));
        }

        [Fact]
        public void BackupLogIsListedByTypeWithItsHistory()
        {
            // The backup type "FJ CSV" is used by no other row, so GetAllForType returns this
            // single log.
            var manager = new BackupLogManager(new BackupLogRepository(Db()), new BackupHistoryRepository(Db()), History(), new UnitOfWork(Db()));

            long baId = manager.Insert(new BackupLog { Date = DateTime.Now, Type = "FJ CSV", Action = "Export", UserId = "test", Comments = "Loans", FileName = "loans.csv", Result = "OK" });
            // The history row links to the log through the id that Insert returned.
            new BackupHistoryRepository(Db()).Insert(new BackupHistory { BaId = baId, Notes = "1 file written" });

            var log = manager.GetAllForType("FJ CSV").Single();
            Assert.Equal(new object[] { baId, "loans.csv", "OK" }, new object[] { log.Id, log.FileName, log.Result });
            Assert.Equal("1 file written", manager.GetBackupHistoriesForId(baId).Single().Notes);
        }

        /// <summary>
        /// On a database of its own, as the move changes every loan.
        /// </summary>
        [Fact]
        public void DemoLoansMoveSoTheNewestWasBorrowedTwoDaysAgo()
        {
            // Keeps the provider settings of the shared connection string but points the data
            // source at a newly created file.
            string connectionString = new OleDbConnectionStringBuilder { ConnectionString = ConnectionHelper.GetConnectionString(), DataSource = TestFiles.NewDatabase("demo") }.ConnectionString;
            OleDbConnection Demo() => new OleDbConnection(connectionString);
            // Expected dates are measured from the UTC date, while the update is given local time.
            var today = DateTime.UtcNow.Date;
            var trans = new TransRepository(Demo());
            long returned = trans.Insert(new Trans { Barcode = "D1", PersonId = 1, Gender = "F", DateBorrowed = today.AddDays(-10), DueDate = today.AddDays(-3), DateReturned = today.AddDays(-5), DateCreated = today, CreatedBy = "test" });
            long lost = trans.Insert(new Trans { Barcode = "D2", PersonId = 1, Gender = "F", DateBorrowed = today.AddDays(-12), DueDate = today.AddDays(-5), DateLost = today.AddDays(-4), DateCreated = today, CreatedBy = "test" });

            // The newest loan was borrowed 10 days ago and moves to 2 days ago, a shift of 8 days.
            // Every date on every loan moves by the same 8 days: −12 becomes −4, −5 becomes +3 and
            // −4 becomes +4.
            new DemoDataManager(new TransRepository(Demo()), new UnitOfWork(Demo()), new SysConfigRepository(Demo())).UpdateDemoDates(DateTime.Now);

            // The repository created before the update reads the rows back afresh, so it sees the
            // moved dates.
            var first = trans.GetTransaction(returned);
            var second = trans.GetTransaction(lost);
            Assert.Equal(new DateTime?[] { today.AddDays(-2), today.AddDays(5), today.AddDays(3) }, new[] { first.DateBorrowed, first.DueDate, first.DateReturned });
            Assert.Equal(new DateTime?[] { today.AddDays(-4), today.AddDays(4) }, new[] { second.DateBorrowed, second.DateLost });
        }
    }
}
