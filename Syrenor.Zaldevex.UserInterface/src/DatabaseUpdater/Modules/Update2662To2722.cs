using System;
using System.Data.OleDb;
using System.IO;
using CsvHelper;
using Syrenor.Zaldevex.Data.OleDb.ExtensionMethods;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.UserInterface.DatabaseUpdater.Modules
{
    public class Update2662To2722 : BaseUpdateModule
    {
        private readonly IBdMediaRepository _bdMediaRepository;
        private readonly IBdFormatRepository _bdFormatRepository;
        private readonly IRefSubjectRepository _refSubjectRepository;

        /// <summary>
        /// The system configuration repository goes to the base class, which also reads the
        /// connection string. The three lookup repositories are kept for the CSV phases.
        /// </summary>
        public Update2662To2722(
            ISysConfigRepository sysConfigRepository,
            IBdMediaRepository bdMediaRepository,
            IBdFormatRepository bdFormatRepository,
            IRefSubjectRepository refSubjectRepository) : base(sysConfigRepository)
        {
            _bdMediaRepository = bdMediaRepository;
            _bdFormatRepository = bdFormatRepository;
            _refSubjectRepository = refSubjectRepository;
        }

        public override int VersionNoFrom => 2662;

        /// <summary>
        /// This string becomes the ConfigValue of DatabaseVersionNo. VersionNoFrom, by contrast, is
        /// an integer.
        /// </summary>
        public override string VersionNoTo => "2.7.2.2";

        /// <summary>
        /// Four raises are counted: one after both SQL inserts together, one after the media CSV,
        /// one after the format CSV and one after the subjects CSV.
        /// </summary>
        public override int StepCount => 4;

        public override void UpdateMethod()
        {
            // These are declared once and reused. The entity variables are overwritten on each
            // loop pass that finds an existing row.
            string commandText;
            BdMedia bdMedium;
            BdFormat bdFormat;

            using (var con = new OleDbConnection(ConnectionString))
            {
                // The connection stays open until all four phases finish, because the CSV phases
                // also run inside this using block. Only the two SQL commands use it directly.
                con.Open();

                // Media codes are copied from the view first so the format insert below can match
                // against them; rows already present are skipped.
                commandText = "INSERT INTO Bd_Media(MediaCode, Description, DeletedInd) SELECT Medium AS MediaCode, 'N/A' AS Description, 0 AS DeletedInd FROM [vw_Bd_Medium] " +
                              "WHERE Medium IS NOT NULL AND Medium NOT IN (SELECT MediaCode FROM Bd_Media);";
                using (var command = new OleDbCommand(commandText, con))
                {
                    command.ExecuteNonQueryWithError();
                }

                // Formats are copied only when their medium exists in Bd_Media and their code is
                // not already in Bd_Format.
                commandText = "INSERT INTO Bd_Format(MediaCode, FormatCode, Description, DeletedInd) SELECT Medium AS MediaCode, Media AS FormatCode, Description, DeletedInd FROM [vw_Bd_Format] " +
                              "WHERE Medium IS NOT NULL AND Medium IN (SELECT MediaCode FROM Bd_Media) AND Media NOT IN (SELECT FormatCode FROM Bd_Format);";
                using (var command = new OleDbCommand(commandText, con))
                {
                    command.ExecuteNonQueryWithError();
                }

                // This first step covers both SQL statements, so a failure in either one happens
                // before any progress is reported.
                OnStepExecuted(new EventArgs());

                // Bd_Media
                using (var textReader = new StringReader(Properties.Resources.Bd_Media))
                using (var csv = new CsvReader(textReader, System.Globalization.CultureInfo.CurrentCulture, false))
                {
                    // GetRecords is lazy: rows are parsed one at a time while the foreach runs.
                    // The loop must therefore stay inside the using blocks that own the reader.
                    var refItems = csv.GetRecords<MediaLookup>();
                    foreach (var refItem in refItems)
                    {
                        // Existing media are overwritten from the CSV, but the creation date and
                        // creator are filled in only when they are missing.
                        if (_bdMediaRepository.Exists(refItem.MediaCode))
                        {
                            bdMedium = _bdMediaRepository.Get(refItem.MediaCode);
                            bdMedium.Description = refItem.Description;
                            bdMedium.SortOrder = refItem.SortOrder;
                            bdMedium.DeletedInd = refItem.DeletedInd;
                            if (!bdMedium.DateCreated.HasValue)
                            {
                                bdMedium.DateCreated = DateTime.UtcNow;
                            }
                            if (bdMedium.CreatedBy == null)
                            {
                                bdMedium.CreatedBy = "SuperSys";
                            }
                            // Only the update path stamps LastUpdated and UpdatedBy. Inserted rows
                            // are given only the creation date and creator.
                            bdMedium.LastUpdated = DateTime.UtcNow;
                            bdMedium.UpdatedBy = "SuperSys";
                            _bdMediaRepository.Update(bdMedium);
                        }
                        else
                        {
                            // A media code missing from the table, including one not added by the
                            // view copy above, is created here from the CSV values.
                            _bdMediaRepository.Insert(new BdMedia { MediaCode = refItem.MediaCode, Description = refItem.Description, SortOrder = refItem.SortOrder, DeletedInd = refItem.DeletedInd, DateCreated = DateTime.UtcNow, CreatedBy = "SuperSys" });
                        }
                    }
                }
                OnStepExecuted(new EventArgs());

                // Bd_Format
                using (var textReader = new StringReader(Properties.Resources.Bd_Format))
                using (var csv = new CsvReader(textReader, System.Globalization.CultureInfo.CurrentCulture, false))
                {
                    // Each CSV row maps to MediaFormat, which carries both codes. A format is
                    // therefore tied to one medium.
                    var refItems = csv.GetRecords<MediaFormat>();
                    foreach (var refItem in refItems)
                    {
                        // Formats are matched on the pair of media code and format code.
                        if (_bdFormatRepository.Exists(refItem.MediaCode, refItem.FormatCode))
                        {
                            bdFormat = _bdFormatRepository.Get(refItem.MediaCode, refItem.FormatCode);
                            bdFormat.Description = refItem.Description;
                            bdFormat.SortOrder = refItem.SortOrder;
                            bdFormat.DeletedInd = refItem.DeletedInd;
                            if (!bdFormat.DateCreated.HasValue)
                            {
                                bdFormat.DateCreated = DateTime.UtcNow;
                            }
                            if (bdFormat.CreatedBy == null)
                            {
                                bdFormat.CreatedBy = "SuperSys";
                            }
                            bdFormat.LastUpdated = DateTime.UtcNow;
                            bdFormat.UpdatedBy = "SuperSys";
                            _bdFormatRepository.Update(bdFormat);
                        }
                        else
                        {
                            // If the media code in a format row is missing from Bd_Media, this
                            // insert still runs. Whether it succeeds depends on the repository and
                            // the table.
                            _bdFormatRepository.Insert(new BdFormat { MediaCode = refItem.MediaCode, FormatCode = refItem.FormatCode, Description = refItem.Description, SortOrder = refItem.SortOrder, DeletedInd = refItem.DeletedInd, DateCreated = DateTime.UtcNow, CreatedBy = "SuperSys" });
                        }
                    }
                }
                OnStepExecuted(new EventArgs());

                // Ref_Subject
                using (var textReader = new StringReader(Properties.Resources.Subjects))
                using (var csv = new CsvReader(textReader, System.Globalization.CultureInfo.CurrentCulture, false))
                {
                    // The record's Description becomes the subject's SubjectDescription, and it is
                    // also half of the existence key.
                    var refItems = csv.GetRecords<BookClassification>();
                    foreach (var refItem in refItems)
                    {
                        // Subjects are only inserted, never updated; a row is skipped when its
                        // class code and description already exist.
                        if (!_refSubjectRepository.Exists(refItem.ClassCode, refItem.Description))
                        {
                            // The sort order and deleted flag come from the CSV only on insert.
                            // Later changes to them in the resource do not reach subjects that
                            // already exist.
                            _refSubjectRepository.Insert(new RefSubject { ClassCode = refItem.ClassCode, SubjectDescription = refItem.Description, FictionInd = refItem.FictionInd, SortOrder = refItem.SortOrder, DeletedInd = refItem.DeletedInd, DateCreated = DateTime.UtcNow, CreatedBy = "SuperSys" });
                        }
                    }
                }
                // Fourth step; it matches StepCount = 4.
                OnStepExecuted(new EventArgs());
            }

            // update app config
            UpdateDatabaseVersion(VersionNoTo);
        }
    }
}
