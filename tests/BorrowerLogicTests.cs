/*
 * Drives the removal of borrowers, reservations and book requests, along with the CSV upload,
 * leaver deletion and year end, through the managers and logic classes against the shared test
 * database. Rows are put in and read back directly through repositories, each on a fresh
 * connection from Db, so setup and checks share no connection with the code under test. The
 * database and its one subject row are made once per process through the Lazy. Rows from earlier
 * tests stay, which is why each test uses its own ISBNs and barcodes and why counts of deleted
 * leavers are checked only as at least one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrenor.Zaldevex.Data.OleDb;
using Syrenor.Zaldevex.Data.OleDb.Helpers;
using Syrenor.Zaldevex.Facade;
using Syrenor.Zaldevex.Logic;
using Syrenor.Zaldevex.Model;
using Xunit;

namespace Zaldevex.Tests
{
    /// <summary>
    /// Removing borrowers (L3), reservations (L9) and book requests (L10) through their managers,
    /// with BorrowerLogic, ReservationLogic, BookRequestLogic and TransactionProcessorLogic on the
    /// test database.
    /// </summary>
    public class BorrowerLogicTests
    {
        /// <summary>
        /// Read once, when the class is first used, so every row and check in a run uses the same
        /// date, even across midnight.
        /// </summary>
        private static readonly DateTime Today = DateTime.Today;

        /// <summary>
        /// Runs only on the first read of Value, so however many instances xUnit builds, the
        /// database is prepared and subject 620 inserted once per process.
        /// </summary>
        private static readonly Lazy<bool> Subject = new Lazy<bool>(() =>
        {
            TestFiles.EnsureDatabase();
            new RefSubjectRepository(Db()).Insert(new RefSubject { ClassCode = "620", SubjectDescription = "Engineering", DateCreated = Today, CreatedBy = "test" });
            return true;
        });

        /// <summary>
        /// The subject every book here is in, which a reservation's view joins.
        /// </summary>
        public BorrowerLogicTests()
        {
            Assert.True(Subject.Value);
        }

        /// <summary>
        /// A new connection on each call; every repository and unit of work built here gets its
        /// own.
        /// </summary>
        private static OleDbConnection Db() => ConnectionHelper.CreateConnection();

        private static ActivityHistoryLogic History() => new ActivityHistoryLogic(new ActivityHistoryRepository(Db()));

        private static ReservationLogic Reservations() => new ReservationLogic(new ReservationRepository(Db()));

        private static BookRequestLogic Requests() => new BookRequestLogic(new BookRequestRepository(Db()));

        private static void AddBook(string isbn, string barcode)
        {
            // Every book is in subject 620, the row the Lazy inserts; the one catalogue copy
            // carries the barcode that AddLoan lends.
            new RefBookRepository(Db()).InsertBook(new RefBook { Isbn = isbn, Title = "Bridges", Author = "Author", ClassCode = "620", SubjectDescription = "Engineering", DateCreated = Today, CreatedBy = "test" });
            new CatalogueRepository(Db()).Insert(new Catalogue { Isbn = isbn, Barcode = barcode, LibraryCode = "MAIN", LocnCode = "SHELF", CatStsCode = "1", SourceLibrary = "", DateCreated = Today, CreatedBy = "test" });
        }

        private static long AddBorrower(string surname, string clsCode) =>
            new BorrowerRepository(Db()).Insert(new Borrower { Surname = surname, FirstNames = "Sam", Gender = "M", ClsCode = clsCode, DateCreated = Today, CreatedBy = "test" });

        /// <summary>
        /// Lends the copy for 14 days with no return date, and stores a surname of its own, Loaner,
        /// which the removal test checks outlives the borrower.
        /// </summary>
        private static long AddLoan(string barcode, long personId) =>
            new TransRepository(Db()).Insert(new Trans { Barcode = barcode, PersonId = personId, Surname = "Loaner", Gender = "M", DateBorrowed = Today, DueDate = Today.AddDays(14), DateCreated = Today, CreatedBy = "test" });

        /// <summary>
        /// TrnId 0 leaves the reservation not yet taken up; ReservationRepository.TakeUp later
        /// links it to a loan id.
        /// </summary>
        private static long AddReservation(string isbn, long personId) =>
            new ReservationRepository(Db()).Insert(new Reservation { Isbn = isbn, PersonId = personId, ReserveStartDate = Today, TrnId = 0, DateCreated = Today, CreatedBy = "test" });

        private static BorrowerManager Borrowers()
        {
            // The same TransactionProcessorLogic goes to BorrowerLogic and to the manager, and the
            // same ConfigManager goes to ClassBorrowerLogic and to the manager; every repository
            // still gets its own connection.
            var trans = new TransactionProcessorLogic(new TransRepository(Db()), new TransRenewalRepository(Db()), new TransNoteRepository(Db()), new TransViewRepository(Db()),
                new CatalogueRepository(Db()), new CatalogueViewRepository(Db(), new CatalogueTagViewRepository(Db())), new BdCatalogueStatusRepository(Db()),
                new BorrowerRepository(Db()), new BdClassRepository(Db()), new ReservationRepository(Db()), null, null);
            var borrowerLogic = new BorrowerLogic(new BorrowerRepository(Db()), new TransRepository(Db()), Reservations(), Requests(), trans, History());
            var config = new ConfigManager(new SysConfigRepository(Db()), new AppConfigRepository(Db()), new UnitOfWork(Db()));
            var classBorrowerLogic = new ClassBorrowerLogic(new BorrowerRepository(Db()), new BdClassRepository(Db()), new BackupLogRepository(Db()),
                new BackupHistoryRepository(Db()), config, new BdGenderRepository(Db()), Requests(), History());
            return new BorrowerManager(new BorrowerRepository(Db()), classBorrowerLogic, null, new BorrowerViewModelRepository(Db()), new UnitOfWork(Db()), config,
                new BdClassRepository(Db()), new BorrowerFeePaidRepository(Db()), History(), Reservations(), Requests(), trans, borrowerLogic, new BackupLogRepository(Db()));
        }

        /// <summary>
        /// A class of its own year, numbered as given.
        /// </summary>
        private static void AddClass(string clsCode, short yearNo)
        {
            // The year code is Y followed by the class code, so AddClass("13Y", 13) makes year
            // Y13Y, numbered 13, and class 13Y in it.
            new BdYearRepository(Db()).Insert(new BdYear { YearCode = "Y" + clsCode, Description = "Year " + yearNo, YearNo = yearNo, DateCreated = Today, CreatedBy = "test" });
            new BdClassRepository(Db()).Insert(new BdClass { ClsCode = clsCode, Description = "Class " + clsCode, YearCode = "Y" + clsCode, DateCreated = Today, CreatedBy = "test" });
        }

        /// <summary>
        /// Uploads the rows (class, surname, first name, sex M) and gives the upload's log.
        /// </summary>
        private static string[] Upload(string name, bool validateOnly, bool allocateBarcodes, bool fullImport, params string[] rows)
        {
            using (var db = Db())
            {
                db.Open();
                // Every uploaded row has sex M, so the gender row is put in first; SQLite's INSERT
                // OR IGNORE skips it where it conflicts with a row already there.
                new OleDbCommand("INSERT OR IGNORE INTO BD_GENDER (GENDER, DESCRIPTION) VALUES ('M', 'Male')", db).ExecuteNonQuery();
            }
            var file = System.IO.Path.Combine(TestFiles.Folder, name + ".csv");
            // The header is followed by each row with ",M" added, so "11N,NASH,SAM" is written as
            // "11N,NASH,SAM,M".
            System.IO.File.WriteAllLines(file, new[] { "Class,Surname,First Name,Sex" }.Concat(rows.Select(r => r + ",M")));
            // The upload must report success; baId comes back as the id of the upload's log, whose
            // notes are then read and returned.
            Assert.True(Borrowers().UploadCsv(file, "test", validateOnly, false, allocateBarcodes, fullImport, out var baId, out _, out _, out _, out _));
            return new BackupHistoryRepository(Db()).GetAllForLog(baId).Select(h => h.Notes).ToArray();
        }

        [Fact]
        public void RemovedBorrowerTakesTheirReservationsButLeavesTheirRequestsAndLoans()
        {
            AddBook("9780000002001", "B1001");
            long personId = AddBorrower("Fenn", "11F");
            long trnId = AddLoan("B1001", personId);
            // The loan is returned before the removal, so the borrower has nothing on loan and
            // Delete does not refuse, unlike in the leaver test.
            new TransRepository(Db()).UpdateDateReturned(trnId, Today, "test");
            AddReservation("9780000002001", personId);
            long requestId = new BookRequestRepository(Db()).Insert(new BookRequest { RequestDate = Today, RequestedBy = "Fenn", PersonId = personId, BookTitle = "Arches" });

            Borrowers().Delete(personId);

            Assert.Null(new BorrowerRepository(Db()).Get(personId));
            // The reservations for the ISBN are gone, while the request and the loan stay, with
            // their person id cleared and their own names kept.
            Assert.Empty(new ReservationRepository(Db()).GetAllForIsbn("9780000002001"));
            var request = new BookRequestRepository(Db()).GetAll().Single(r => r.BookRequestId == requestId);
            Assert.Null(request.PersonId);
            Assert.Equal("Fenn", request.RequestedBy);
            var loan = new TransRepository(Db()).GetTransaction(trnId);
            Assert.Null(loan.PersonId);
            Assert.Equal("Loaner", loan.Surname);
        }

        [Fact]
        public void LeaverWithABookOnLoanIsKeptWhenTheLeaversAreDeleted()
        {
            AddBook("9780000002018", "B1018");
            long keeps = AddBorrower("Grey", Constants.DELETED_BORROWERS_CLASS);
            long goes = AddBorrower("Hale", Constants.DELETED_BORROWERS_CLASS);
            AddLoan("B1018", keeps);
            var manager = Borrowers();

            // The open loan makes CanDelete refuse with the count in its message and makes Delete
            // throw; Assert.Throws<Exception> matches only the exact type Exception.
            Assert.False(manager.CanDelete(keeps, out var message));
            Assert.Equal("1 book(s) still on loan", message);
            Assert.Throws<Exception>(() => manager.Delete(keeps));

            // The count is at least one because Hale goes and leavers left by other tests may go
            // too; Grey, still holding a loan, stays.
            Assert.True(manager.DeleteAllLeavers() >= 1);
            Assert.True(manager.Exists(keeps));
            Assert.False(manager.Exists(goes));
        }

        [Fact]
        public void UploadedFileAddsItsBorrowersAndDeletesTheLeavers()
        {
            long goes = AddBorrower("Ives", Constants.DELETED_BORROWERS_CLASS);
            new BdYearRepository(Db()).Insert(new BdYear { YearCode = "Y12U", Description = "Year 12", YearNo = 12, DateCreated = Today, CreatedBy = "test" });
            new BdClassRepository(Db()).Insert(new BdClass { ClsCode = "12U", Description = "Class 12U", YearCode = "Y12U", DateCreated = Today, CreatedBy = "test" });
            using (var db = Db())
            {
                db.Open();
                new OleDbCommand("INSERT OR IGNORE INTO BD_GENDER (GENDER, DESCRIPTION) VALUES ('F', 'Female')", db).ExecuteNonQuery();
            }
            var file = System.IO.Path.Combine(TestFiles.Folder, "borrowers.csv");
            // The row of commas and the spaces around Vane and F test the reader: the blank row
            // adds nobody, so two are inserted, and the surname is stored trimmed.
            System.IO.File.WriteAllLines(file, new[] { "Class,Surname,First Name,Sex,Barcode", "12U,Upton,Una,F,U1201", ",,,,", "12U, Vane ,Vic, F ,U1202" });

            // The fourth flag is set and allocateBarcodes is not, so Vane keeps the file's barcode
            // U1202, under which the borrower is then looked up.
            var ok = Borrowers().UploadCsv(file, "test", false, true, false, false, out _, out var inserted, out _, out _, out var deleted);

            Assert.True(ok);
            Assert.Equal(2, inserted);
            Assert.Equal("Vane", Borrowers().GetBorrowerByBarcode("U1202").Surname);
            // deleted counts the leavers the upload removed; Ives is among them, and leavers from
            // other tests may add to the count.
            Assert.True(deleted >= 1);
            Assert.Null(new BorrowerRepository(Db()).Get(goes));
        }

        [Fact]
        public void FullImportWithNamesInCapitalsKeepsTheBorrowersItNames()
        {
            AddClass("11N", 11);
            AddBorrower("Nash", "11N");

            // This is a validate-only full import whose row names Nash in capitals. The stored
            // borrower is Sam Nash in mixed case, so the log must hold no note deleting him,
            // meaning names match without case.
            var log = Upload("capitals", true, false, true, "11N,NASH,SAM");

            Assert.DoesNotContain(log, n => n.StartsWith("Deleting Borrower Sam Nash"));
        }

        [Fact]
        public void ReturningBorrowerKeepsTheirBarcodeAndANewOneGetsAnother()
        {
            AddClass("11Q", 11);
            // Every collaborator is null, because only MakeBarcodes and GetNextBarcodeNo are
            // called, and here they run without them.
            var logic = new ClassBorrowerLogic(null, null, null, null, null, null, null, null);
            // held is the next barcode number from 1 among borrowers not marked deleted. Oakes is
            // then stored as a deleted borrower holding it, so a search over live borrowers alone
            // would offer held again.
            long held = logic.GetNextBarcodeNo(logic.MakeBarcodes(new BorrowerRepository(Db()).GetAll().Where(b => !b.DeletedInd)), 1);
            new BorrowerRepository(Db()).Insert(new Borrower { Surname = "Oakes", FirstNames = "Sam", Gender = "M", ClsCode = "11Q", DeletedInd = true, Barcode = held.ToString(), DateCreated = Today, CreatedBy = "test" });

            // Uploads with barcodes allocated: Oakes returns under held, and Pryce, who is new,
            // must be given a number other than held.
            Upload("returning", false, true, false, "11Q,Oakes,Sam", "11Q,Pryce,Sam");

            Assert.NotEqual(held, long.Parse(new BorrowerRepository(Db()).GetByName("Sam", "Pryce", "M").Single().Barcode));
        }

        [Fact]
        public void YearEndLeavesABorrowerWithNoNextClassInTheirClassAndALeaverInTheLeavers()
        {
            AddClass("13Y", 13);
            long leaver = AddBorrower("Quinn", "13Y");
            long stays = AddBorrower("Reed", "11F");

            // No classes are passed and only these two borrowers are, so the year end moves Quinn,
            // in year 13, to the leavers and leaves Reed in 11F.
            Borrowers().DoYearEnd(new List<BdClass>(), new BorrowerRepository(Db()).GetAll().Where(b => b.PersonId == leaver || b.PersonId == stays).ToList());

            Assert.Equal(Constants.DELETED_BORROWERS_CLASS, new BorrowerRepository(Db()).Get(leaver).ClsCode);
            Assert.Equal("11F", new BorrowerRepository(Db()).Get(stays).ClsCode);
        }

        [Fact]
        public void BorrowerMarkedDeletedLosesTheirReservations()
        {
            AddBook("9780000002025", "B1025");
            long personId = AddBorrower("Ives", "11F");
            AddReservation("9780000002025", personId);
            var manager = Borrowers();

            var borrower = manager.Get(personId);
            // Marking the borrower deleted through Update, not Delete, must remove their
            // reservations as well.
            borrower.DeletedInd = true;
            manager.Update(borrower);

            Assert.Empty(new ReservationRepository(Db()).GetForBorrower(personId));
        }

        [Fact]
        public void ReservationIsOutstandingUntilALoanTakesItUpAndCanBeRemoved()
        {
            AddBook("9780000002032", "B1032");
            long personId = AddBorrower("Jones", "12G");
            var manager = new ReservationManager(new ReservationRepository(Db()), new BorrowerRepository(Db()), new UnitOfWork(Db()), History(), Reservations());

            // MakeReservation returns the new reservation id; the reservation then counts as held,
            // is listed as not on loan and is the only one for class 12G.
            long resId = manager.MakeReservation(personId, "9780000002032");
            Assert.True(manager.HasReservation(personId, "9780000002032"));
            Assert.Contains(manager.GetAllNotOnLoan(), r => r.ResId == resId);
            Assert.Equal(resId, manager.GetAllForClass("12G").Single().ResId);
            Assert.Throws<ArgumentOutOfRangeException>(() => manager.MakeReservation(-1, "9780000002032"));

            // TakeUp links the reservation to a new loan: HasReservation then answers false, yet
            // the borrower's list still holds it.
            new ReservationRepository(Db()).TakeUp(resId, AddLoan("B1032", personId));
            Assert.False(manager.HasReservation(personId, "9780000002032"));
            Assert.Equal(resId, manager.GetAllForBorrower(personId).Single().ResId);

            // A second reservation for the same book is made after the first was taken up.
            // DeleteReservations is also given the id RemoveReservation already removed, and the
            // list must end empty without an error.
            long other = manager.MakeReservation(personId, "9780000002032");
            manager.RemoveReservation(resId);
            manager.DeleteReservations(new[] { resId, other });
            Assert.Empty(manager.GetAllForBorrower(personId));
        }

        [Fact]
        public void BookRequestIsFulfilledOnceTheLibraryHoldsACopy()
        {
            long personId = AddBorrower("Kerr", "12G");
            var manager = new BookRequestManager(new BookRequestRepository(Db()), new BookRequestSummaryViewRepository(Db()), new UnitOfWork(Db()));

            long requestId = manager.AddBookRequest(new BookRequest { RequestDate = Today, RequestedBy = "Kerr", PersonId = personId, BookTitle = "Tunnels", ISBN = "9780000002049" });
            // This second request for the same ISBN has no person. BookRequestExists matches on
            // ISBN and person, so personId + 1 finds none, while the popular list counts both
            // requests.
            manager.AddBookRequest(new BookRequest { RequestDate = Today, RequestedBy = "Lamb", BookTitle = "Tunnels", ISBN = "9780000002049" });
            Assert.True(manager.BookRequestExists("9780000002049", personId));
            Assert.False(manager.BookRequestExists("9780000002049", personId + 1));
            Assert.Equal(2, manager.GetLatestPopular().Single(s => s.Isbn == "9780000002049").RequestCount);
            Assert.DoesNotContain(manager.GetFulfilled(), r => r.BookRequestId == requestId);

            // Adding a title and a copy for the ISBN makes the request count as fulfilled.
            AddBook("9780000002049", "B1049");
            Assert.Contains(manager.GetFulfilled(), r => r.BookRequestId == requestId);

            var request = manager.GetLatest().Single(r => r.BookRequestId == requestId);
            request.Notes = "Ordered";
            manager.UpdateBookRequest(request);
            Assert.Equal("Ordered", manager.GetLatest().Single(r => r.BookRequestId == requestId).Notes);
            manager.DeleteBookRequest(requestId);
            Assert.DoesNotContain(manager.GetLatest(), r => r.BookRequestId == requestId);
        }
    }
}
