/*
 * Checks ConfigManager's stored settings and the barcode ranges SchoolBarcodeManager derives from
 * catalogue copies. Settings are saved through SaveAll or SaveAppConfig and read back through a
 * new ConfigManager each time. The assertions therefore see what reached the database rather than
 * state held by one instance.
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
    /// The settings (ConfigManager) and the barcode ranges of SchoolBarcodeManager over 005's
    /// repositories on the test database.
    /// </summary>
    public class ConfigManagerTests
    {
        private static readonly DateTime Today = DateTime.Today;

        /// <summary>
        /// The one AppConfig row a library's database holds (nothing in the code inserts it), and
        /// the library, location and statuses the copies here are in.
        /// </summary>
        private static readonly Lazy<bool> Lookups = new Lazy<bool>(() =>
        {
            TestFiles.EnsureDatabase();
            if (new AppConfigRepository(Db()).Get() == null)
            {
                // OleDb binds ? placeholders by position, so the parameters must be added in the
                // order LibraryCode then LastUpdated; their names are not used for matching.
                using (var connection = Db())
                using (var cmd = new OleDbCommand("INSERT INTO appconfig (LibraryCode, BarcodeMaxLen, BarcodeZerosLen, LastUpdated, UpdatedBy) VALUES (?, 6, 6, ?, 'test')", connection))
                {
                    connection.Open();
                    cmd.Parameters.AddWithValue("LibraryCode", "CFG");
                    cmd.Parameters.AddWithValue("LastUpdated", Today);
                    cmd.ExecuteNonQuery();
                }
            }
            new BdLibraryRepository(Db()).Insert(new BdLibrary { LibraryCode = "CFG", Description = "Config", DateCreated = Today, CreatedBy = "test" });
            new LibraryLocationRepository(Db()).Insert(new LibraryLocation { LibraryCode = "CFG", LocnCode = "SHELF", Description = "Shelf", DateCreated = Today, CreatedBy = "test" });
            new BdCatalogueStatusRepository(Db()).Insert(new BdCatalogueStatus { CatStsCode = "CFGOK", Description = "On shelf", DateCreated = Today, CreatedBy = "test" });
            // Withdrawn is a fixed constant code, so it is inserted only when no row has it yet.
            if (new BdCatalogueStatusRepository(Db()).Get(BdCatalogueStatus.CatStatusCodeWithdrawn) == null)
            {
                new BdCatalogueStatusRepository(Db()).Insert(new BdCatalogueStatus { CatStsCode = BdCatalogueStatus.CatStatusCodeWithdrawn, Description = "Withdrawn", DateCreated = Today, CreatedBy = "test" });
            }
            return true;
        });

        public ConfigManagerTests()
        {
            Assert.True(Lookups.Value);
        }

        private static OleDbConnection Db() => ConnectionHelper.CreateConnection();

        private static ConfigManager Config() => new ConfigManager(new SysConfigRepository(Db()), new AppConfigRepository(Db()), new UnitOfWork(Db()));

        [Fact]
        public void SavedSettingIsReadBackAndAMissingOneGivesItsDefault()
        {
            var config = Config();
            // The second save overwrites 72 with 48, and the read must give the later value.
            config.SaveAll(config.GetAppConfig(), new[] { new SysConfig { ConfigCode = SysConfig.QuarantineHoursConfigCode, ConfigValue = "72" } });
            config.SaveAll(config.GetAppConfig(), new[]
            {
                new SysConfig { ConfigCode = SysConfig.QuarantineHoursConfigCode, ConfigValue = "48" },
                new SysConfig { ConfigCode = SysConfig.UseChecklistsConfigCode, ConfigValue = bool.TrueString }
            });

            // Each read uses a new ConfigManager. Settings never saved here fall back to defaults:
            // lost payments off and the class label "Class".
            Assert.Equal(48, Config().GetQuarantineHours());
            Assert.True(Config().UseCheckLists());
            Assert.False(Config().UseLostPayments());
            Assert.Equal("Class", Config().GetClassLabel());
        }

        [Fact]
        public void BarcodeRangesRunOverConsecutiveCopiesAndTheActiveOnesLeaveWithdrawnCopiesOut()
        {
            new RefBookRepository(Db()).InsertBook(new RefBook { Isbn = "9780000093170", Title = "Labels", Author = "Author", DateCreated = Today, CreatedBy = "test" });
            // Five numeric barcodes with a gap at 93170404, with 93170406 withdrawn, plus one with
            // a CFG prefix that the 931704 filter below leaves out.
            foreach (var barcode in new[] { "93170401", "93170402", "93170403", "93170405", "93170406", "CFG93170407" })
            {
                var status = barcode == "93170406" ? BdCatalogueStatus.CatStatusCodeWithdrawn : "CFGOK";
                new CatalogueRepository(Db()).Insert(new Catalogue { Isbn = "9780000093170", Barcode = barcode, LibraryCode = "CFG", LocnCode = "SHELF", CatStsCode = status, SourceLibrary = "", DateCreated = Today, CreatedBy = "test" });
            }
            var config = Config();
            var appConfig = config.GetAppConfig();
            // Ten digits of zero-padding for FormatBarcode, saved so the new ConfigManager handed
            // to the manager reads it.
            appConfig.BarcodeZerosLen = 10;
            config.SaveAppConfig(appConfig);

            var manager = new SchoolBarcodeManager(new SchoolBarcodePrintRepository(Db()), new UnitOfWork(Db()), new SchoolBarcodeRangeLogic(new CatalogueRepository(Db())), Config());
            // Narrows the ranges to this test's copies, since the shared database holds others.
            List<SchoolBarcodeRangeViewModel> Mine(IEnumerable<SchoolBarcodeRangeViewModel> ranges) => ranges.Where(r => r.RangeFrom.StartsWith("931704")).ToList();
            var active = Mine(manager.GetAllBarcodeRangesActiveBooks());

            // Consecutive numbers join into one range and the gap at 404 splits them; the active
            // list stops at 405 because 406 is withdrawn.
            Assert.Equal(new[] { "93170401-93170403", "93170405-93170406" }, Mine(manager.GetAllBarcodeRanges()).Select(r => r.RangeFrom + "-" + r.RangeTo));
            Assert.Equal(new[] { "93170401-93170403", "93170405-93170405" }, active.Select(r => r.RangeFrom + "-" + r.RangeTo));
            // 404 to 405 overlaps the active range at 405, while 406 to 410 touches no active
            // copy, because the withdrawn 406 does not count.
            Assert.True(manager.HasRangeConflicts(active, "93170404", "93170405"));
            Assert.False(manager.HasRangeConflicts(active, "93170406", "93170410"));
            // The eight-digit barcode is padded with two zeros to the ten digits saved above.
            Assert.Equal("0093170411", manager.FormatBarcode("93170411"));
        }
    }
}
