/*
 * Exercises keyword, spine-label and checklist-task behaviour end to end. Each test builds
 * managers over repositories that open their own connections to the shared test database, acts
 * through a manager, and then reads the rows back through a fresh repository. The static Lookups
 * seed runs before any test body, because the constructor forces it. It supplies the library,
 * location, status, filter word and fiction subject that the copies and labels depend on. Barcodes
 * and ISBNs differ per test and queries are narrowed by prefix, since rows left by other tests
 * stay in the same database.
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
    /// Keywords and spine labels (L5, the keyword list L6 searches) and checklist tasks (L14),
    /// through the managers with the real logic classes, on the test database.
    /// </summary>
    public class CatalogueLogicTests
    {
        private static readonly DateTime Today = DateTime.Today;

        /// <summary>
        /// Static and lazy so the seed rows are inserted once per run, although xUnit builds a new
        /// instance of the class for every test; Lazy&lt;T&gt; also makes concurrent first callers
        /// wait for that single run.
        /// </summary>
        private static readonly Lazy<bool> Lookups = new Lazy<bool>(() =>
        {
            TestFiles.EnsureDatabase();
            new BdLibraryRepository(Db()).Insert(new BdLibrary { LibraryCode = "LBL", Description = "Labels", DateCreated = Today, CreatedBy = "test" });
            new LibraryLocationRepository(Db()).Insert(new LibraryLocation { LibraryCode = "LBL", LocnCode = "LBL", Description = "Labels", DateCreated = Today, CreatedBy = "test" });
            new BdCatalogueStatusRepository(Db()).Insert(new BdCatalogueStatus { CatStsCode = "LBL", Description = "On shelf", SearchInd = true, DateCreated = Today, CreatedBy = "test" });
            // Marks "tome" as a word to drop from titles, which is why the keyword test expects no
            // keyword for "Tome" in "The Tome of Tides".
            new BdFilterWordRepository(Db()).Insert(new BdFilterWord { Word = "tome", TitleInd = true, DateCreated = Today, CreatedBy = "test" });
            // FictionInd on this subject is what sends labels of books classed FLBL to the fiction
            // list in the spine-label test.
            new RefSubjectRepository(Db()).Insert(new RefSubject { ClassCode = "FLBL", SubjectDescription = "Label fiction", FictionInd = true, DateCreated = Today, CreatedBy = "test" });
            return true;
        });

        public CatalogueLogicTests()
        {
            Assert.True(Lookups.Value);
        }

        /// <summary>
        /// Every call creates a new connection object, so each repository built in a helper gets
        /// its own connection.
        /// </summary>
        private static OleDbConnection Db() => ConnectionHelper.CreateConnection();

        private static ActivityHistoryLogic History() => new ActivityHistoryLogic(new ActivityHistoryRepository(Db()));

        private static CatalogueSpineLabelLogic SpineLabels() =>
            new CatalogueSpineLabelLogic(new CatalogueSpineLabelRepository(Db()), new CatalogueRepository(Db()), new RefSubjectRepository(Db()));

        /// <summary>
        /// Wires the real BookLogic and RefKeywordLogic into RefBookManager, with one
        /// RefKeywordLogic instance shared by both. The only switch is the mocked UseSpineLabels,
        /// which lets a test compare withdrawal with spine labels off and on.
        /// </summary>
        private static RefBookManager RefBooks(bool useSpineLabels = false)
        {
            var catalogueTags = new CatalogueTagViewRepository(Db());
            var keywords = new RefKeywordLogic(new RefKeywordRepository(Db()));
            var bookLogic = new BookLogic(new RefSubjectRepository(Db()), new RefSeriesRepository(Db()), new RefPublisherRepository(Db()), new RefBookRepository(Db()),
                new BdFilterWordRepository(Db()), new CatalogueRepository(Db()), new ReviewRepository(Db()), new CatalogueTagRepository(Db()), new RefBookTagRepository(Db()),
                catalogueTags, new BorrowerRepository(Db()), new BdClassRepository(Db()), new ReservationRepository(Db()), new ReviewViewModelRepository(Db()), History(), keywords);
            var config = new Mock<IConfigManager>();
            config.Setup(x => x.UseSpineLabels()).Returns(useSpineLabels);
            return new RefBookManager(new AuthorLookupRepository(Db()), new RefBookRepository(Db()), new CatalogueRepository(Db()), bookLogic, null,
                new AddBooksViewRepository(Db(), catalogueTags), History(), new UnitOfWork(Db()), null, null, null, new BdFilterWordRepository(Db()),
                SpineLabels(), config.Object, keywords, new IllustratorLookupRepository(Db()));
        }

        private static Catalogue Copy(string isbn, string barcode) =>
            new Catalogue { Isbn = isbn, Barcode = barcode, LibraryCode = "LBL", LocnCode = "LBL", CatStsCode = "LBL", SourceLibrary = "" };

        /// <summary>
        /// The logic writes through the repositories the manager enlists, as one container gives both.
        /// </summary>
        private static CheckListTaskManager CheckListTasks()
        {
            var taskRepository = new CheckListTaskRepository(Db());
            var periodRepository = new CheckListRepeatPeriodRepository(Db());
            // The same task and period repository instances are handed to both the manager and
            // CheckListTaskLogic.
            return new CheckListTaskManager(taskRepository, periodRepository, new UnitOfWork(Db()), History(), new CheckListTaskLogic(taskRepository, periodRepository), null);
        }

        [Fact]
        public void BookKeywordsComeFromItsTitleAndAuthorWithoutFilterWordsAndAreSearchable()
        {
            var books = RefBooks();
            var book = new RefBook { Isbn = "9780000005016", Title = "Harbour Lights", Author = "Mara Quill", ClassCode = "823", SubjectDescription = "Novels" };
            books.InsertBook(book, Copy(book.Isbn, "L5001"), new[] { new RefKeyword { Keyword = "lighthouses", Source = "user" } });

            // Changing the title and saving again must replace the title keywords: none from
            // "Harbour Lights" survives, while the author and user keywords stay.
            book.Title = "The Tome of Tides";
            books.MaintainRefBook(book);

            // Ordinal ordering puts capitalised words before lower-case ones, so "lighthouses" and
            // then "of" come last; "Tome" is absent because it is a filter word.
            var stored = new RefKeywordRepository(Db()).GetAllForIsbn(book.Isbn).Select(x => x.Keyword + ":" + x.Source).OrderBy(x => x, StringComparer.Ordinal);
            Assert.Equal(new[] { "Mara:author", "Quill:author", "The:title", "Tides:title", "lighthouses:user", "of:title" }, stored);
            // The searchable keyword list must pick up the new title word as well.
            Assert.Contains("Tides", new KeywordSearchManager(new KeywordUniqueViewRepository(Db())).GetAll().Select(x => x.Keyword));
        }

        [Fact]
        public void KeywordsSavedAgainAreUpdatedAndALongOneIsFoundAsStored()
        {
            var books = RefBooks();
            var keyword = new RefKeyword { Keyword = "supercalifragilisticexpialidocious", Source = "user" };

            books.MaintainKeywords("9780000005023", new[] { keyword });
            keyword.Source = "import";
            // Saving the same keyword again with a changed Source must update the one row; Single
            // below would throw if a second row had been added.
            books.MaintainKeywords("9780000005023", new[] { keyword });

            var stored = new RefKeywordRepository(Db()).GetAllForIsbn("9780000005023").Single();
            // The stored keyword is the first 25 characters of the 34-character word, and the
            // second save still matched that stored row.
            Assert.Equal("supercalifragilisticexpia", stored.Keyword);
            Assert.Equal("import", stored.Source);
        }

        [Fact]
        public void WithdrawingACopyRemovesItsUnprintedSpineLabelOnlyWhenLabelsAreUsed()
        {
            // The book and its copy must exist before labels are kept for barcode L5031.
            RefBooks().InsertBook(new RefBook { Isbn = "9780000005030", Title = "Kites", Author = "Lee", ClassCode = "629", SubjectDescription = "Flight" },
                Copy("9780000005030", "L5031"), null);
            // A printed label (DatePrinted set) plus the unprinted one added next gives two labels
            // for the barcode.
            new CatalogueSpineLabelRepository(Db()).Insert(new CatalogueSpineLabel { Barcode = "L5031", ClassCodeOriginal = "629", AuthorOriginal = "Lee", LastUpdated = Today, UpdatedBy = "test", DatePrinted = Today });
            SpineLabels().InsertOrUpdateUnprinted("L5031", "629", "Lee");
            var copy = new AddBooksView { Barcode = "L5031" };

            // With spine labels off, withdrawing the copy leaves both labels.
            RefBooks(useSpineLabels: false).WithdrawItems(new[] { copy }.ToList());
            Assert.Equal(2, new CatalogueSpineLabelRepository(Db()).GetAll("barcode = 'L5031'").Count());

            // With labels on, the unprinted label goes and only the printed one is left.
            RefBooks(useSpineLabels: true).WithdrawItems(new[] { copy }.ToList());
            Assert.NotNull(new CatalogueSpineLabelRepository(Db()).GetAll("barcode = 'L5031'").Single().DatePrinted);
        }

        [Fact]
        public void UnprintedLabelsFollowTheBooksClassAndAreSplitByFictionSubject()
        {
            var book = new RefBook { Isbn = "9780000005047", Title = "Owls", Author = "Penn", ClassCode = "FLBL", SubjectDescription = "Label fiction" };
            // Two copies of one book, so the per-ISBN label update below has two barcodes to
            // cover.
            RefBooks().InsertBook(book, Copy(book.Isbn, "L5041"), null);
            RefBooks().InsertBook(book, Copy(book.Isbn, "L5042"), null);
            var labels = SpineLabels();
            // Both lists are filtered to the L504 barcodes because the shared database may hold
            // other unprinted labels.
            Func<string[]> fiction = () => labels.GetAllUnprintedFiction().Select(x => x.Barcode).Where(b => b.StartsWith("L504")).OrderBy(b => b).ToArray();
            Func<string[]> nonFiction = () => labels.GetAllUnprintedNonFiction().Select(x => x.Barcode).Where(b => b.StartsWith("L504")).ToArray();

            // FLBL is the fiction subject seeded in Lookups, so both labels land on the fiction
            // list.
            labels.InsertOrUpdateUnprintedForIsbn(book.Isbn, book.ClassCode, book.Author);
            Assert.Equal(new[] { "L5041", "L5042" }, fiction());
            Assert.Empty(nonFiction());

            // Only the in-memory book changes and it is never saved; NeedToUpdateUnprinted turns
            // false only after the labels are rewritten with the new class.
            book.ClassCode = "598";
            Assert.True(labels.NeedToUpdateUnprinted(book));
            labels.InsertOrUpdateUnprintedForIsbn(book.Isbn, book.ClassCode, book.Author);
            Assert.False(labels.NeedToUpdateUnprinted(book));
            Assert.Empty(fiction());
            // Class 598 is not the fiction subject, so both labels move to the non-fiction list.
            Assert.Equal(2, nonFiction().Length);
        }

        [Fact]
        public void DoingARepeatingTaskOpensTheNextOneAndUndoingItTakesThatAway()
        {
            // A period adding one month and one day; the due date below sits at the end of
            // January, so the month step has to clamp.
            new CheckListRepeatPeriodRepository(Db()).Insert(new CheckListRepeatPeriod { RepeatPeriodCode = "MONTHDAY", Description = "A month and a day", MonthsToAdd = 1, DaysToAdd = 1, DateCreated = Today, CreatedBy = "test" });
            long taskId = new CheckListTaskRepository(Db()).Insert(new CheckListTask { Description = "Chase overdue books", RepeatPeriodCode = "MONTHDAY", DueDate = new DateTime(2031, 1, 30), DateCreated = Today, CreatedBy = "test" });
            var tasks = CheckListTasks();

            // Doing a repeating task completes it, records who did it, and inserts a follow-up
            // task that points back through OriginalTaskId.
            tasks.DoAction(taskId);
            Assert.True(tasks.Get(taskId).Complete);
            Assert.NotNull(tasks.Get(taskId).ActionedBy);
            // A month after 30 January is 28 February, and a day after that 1 March.
            var next = tasks.GetAll().Single(x => x.OriginalTaskId == taskId);
            // The result also fixes the order of the steps: adding the day first would give 31
            // January, and a month after that 28 February.
            Assert.Equal(new DateTime(2031, 3, 1), next.DueDate);
            Assert.False(next.Complete);

            // Undoing clears the completion and the actioned date, and deletes the follow-up task.
            tasks.DoUnAction(taskId);
            Assert.False(tasks.Get(taskId).Complete);
            Assert.Null(tasks.Get(taskId).ActionedDate);
            Assert.False(tasks.Exists(next.CheckListTaskId));
        }

        [Fact]
        public void ATaskAddedThatDoesNotRepeatOpensNoOtherWhenDoneAndCanBeDeleted()
        {
            var periods = new CheckListRepeatPeriodRepository(Db());
            // RepeatPeriodNone is a fixed code that other tests may already have inserted, so it
            // is added only when absent.
            if (periods.Get(CheckListRepeatPeriod.RepeatPeriodNone) == null)
            {
                periods.Insert(new CheckListRepeatPeriod { RepeatPeriodCode = CheckListRepeatPeriod.RepeatPeriodNone, Description = "None", DateCreated = Today, CreatedBy = "test" });
            }
            var tasks = CheckListTasks();
            // Inserted through the manager rather than the repository, unlike the repeating task
            // above.
            long taskId = tasks.Insert(new CheckListTask { Description = "Renew the licence", RepeatPeriodCode = CheckListRepeatPeriod.RepeatPeriodNone, DueDate = Today, DateCreated = Today, CreatedBy = "test" });

            tasks.DoAction(taskId);

            Assert.True(tasks.Get(taskId).Complete);
            // A task with the none period gets no follow-up task when done.
            Assert.DoesNotContain(tasks.GetAll(), x => x.OriginalTaskId == taskId);
            tasks.Delete(taskId);
            Assert.False(tasks.Exists(taskId));
        }
    }
}
