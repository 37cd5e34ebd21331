/*
 * Runs the activity-history manager, logic and repository against the database TestFiles prepares:
 * a backup row written and read back by day, a row added inside a transaction that throws, and a
 * connection made with a wrong workgroup password.
 */
using System;
using System.Linq;
using Syrenor.Zaldevex.Common.Helpers;
using Syrenor.Zaldevex.Data.OleDb;
using Syrenor.Zaldevex.Data.OleDb.Helpers;
using Syrenor.Zaldevex.Facade;
using Syrenor.Zaldevex.Logic;
using Xunit;

namespace Zaldevex.Tests
{
    /// <summary>
    /// The program's activity-history path, on a database made from the shipped schema.
    /// </summary>
    public class ActivityHistoryDataTests
    {
        /// <summary>
        /// xUnit builds a new instance for each fact, so this runs before every test.
        /// </summary>
        public ActivityHistoryDataTests()
        {
            TestFiles.EnsureDatabase();
        }

        /// <summary>
        /// The manager and its logic each get their own repository on a fresh connection, while the
        /// unit of work comes from the caller, so a test can pass in one it has already used.
        /// </summary>
        private static ActivityHistoryManager CreateManager(UnitOfWork unitOfWork) =>
            new ActivityHistoryManager(new ActivityHistoryRepository(ConnectionHelper.CreateConnection()),
                new ActivityHistoryLogic(new ActivityHistoryRepository(ConnectionHelper.CreateConnection())), unitOfWork);

        [Fact]
        public void BackupRowIsWrittenAndReadBackForItsDay()
        {
            var manager = CreateManager(new UnitOfWork(ConnectionHelper.CreateConnection()));

            long id = manager.AddActivityHistory(new DateTime(2024, 3, 1, 10, 15, 30, 750), "Backup", "Database", "Backup", "Zaldevex.mdb", false, "admin");

            var row = manager.GetAllForDates(new DateTime(2024, 3, 1), new DateTime(2024, 3, 1)).Single();
            Assert.Equal(id, row.HistoryId);
            // The milliseconds do not come back: 10:15:30.750 is written and 10:15:30 is read.
            Assert.Equal(new DateTime(2024, 3, 1, 10, 15, 30), row.HistoryDate);
            Assert.Equal("Backup", row.Description);
            Assert.False(row.Gdpr);
            Assert.Equal("admin", row.CreatedBy);
            Assert.Empty(manager.GetAllForDates(new DateTime(2024, 3, 2), new DateTime(2024, 3, 2)));
        }

        [Fact]
        public void TransactionThatThrowsLeavesNoRow()
        {
            var unitOfWork = new UnitOfWork(ConnectionHelper.CreateConnection());
            var logic = new ActivityHistoryLogic(new ActivityHistoryRepository(ConnectionHelper.CreateConnection()));
            logic.AddRepositoriesToUnitOfWork(unitOfWork);
            var day = new DateTime(2023, 5, 6);

            // Assert.Throws matches the exact type, so DoTransaction must let the
            // InvalidOperationException out unwrapped, and the row added inside it must then not
            // be found for that day.
            Assert.Throws<InvalidOperationException>(() => unitOfWork.DoTransaction(() =>
            {
                logic.AddReportActivity("Overdue books", "admin", day);
                throw new InvalidOperationException();
            }));

            Assert.Empty(CreateManager(unitOfWork).GetAllForDates(day, day));
        }

        [Fact]
        public void WrongWorkgroupPasswordFailsToConnect()
        {
            // A wrong password on the current principal makes the repository's query throw
            // InvalidOperationException; the finally restores the empty password for the tests
            // that follow.
            UserHelper.CreateCurrentPrincipal("Admin", new string[0], false, "wrong");
            try
            {
                Assert.Throws<InvalidOperationException>(() =>
                    new ActivityHistoryRepository(ConnectionHelper.CreateConnection()).GetAllForDates(DateTime.Today, DateTime.Today));
            }
            finally
            {
                UserHelper.CreateCurrentPrincipal("Admin", new string[0], false, string.Empty);
            }
        }
    }
}
