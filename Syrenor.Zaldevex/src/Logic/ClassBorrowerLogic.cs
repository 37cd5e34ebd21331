/*
 * Imports borrowers from a CSV file into library classes and keeps class barcode-printing flags in
 * step. UploadCsv reads the file through ReadCsv and checks it with ValidateImport and per-row
 * checks. It then matches each row to an existing borrower by name and gender, inserting or
 * updating the borrower and allocating a barcode through MakeBarcodes, GetNextBarcodeNo and
 * FormatBarcode. Every class a borrower leaves or joins is flagged for barcode printing, and in
 * full import mode unlisted borrowers are reassigned and unlisted classes hidden. Progress text
 * goes into the shared _messages list, which UploadCsv resets and then saves as BackupHistory
 * rows, so the message helpers work only after it starts.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using CsvHelper;
using CsvHelper.Configuration;
using Syrenor.Zaldevex.Common.Helpers;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Interfaces.Facade;
using Syrenor.Zaldevex.Interfaces.Logic;
using Syrenor.Zaldevex.Model;
using Syrenor.Lib.Common;
using Syrenor.Lib.Common.Extensions;


namespace Syrenor.Zaldevex.Logic
{

    public class ClassBorrowerLogic : IClassBorrowerLogic
    {
        readonly IBorrowerRepository _borrowerRepository;
        readonly IBdClassRepository _classRepository;
        readonly IBackupLogRepository _backupLogRepository;
        readonly IBackupHistoryRepository _backupHistoryRepository;
        readonly IConfigManager _configManager;
        readonly IBdGenderRepository _genderRepository;
        readonly IBookRequestLogic _bookRequestLogic;
        readonly IActivityHistoryLogic _activityHistoryLogic;

        /// <summary>
        /// Per-run state that UploadCsv recreates on each call: the log lines saved at the end, and
        /// the class codes already flagged for printing in this run.
        /// </summary>
        List<string> _messages;
        HashSet<string> _markedClasses;

        public ClassBorrowerLogic(IBorrowerRepository borrowerRepository, IBdClassRepository classRepository, IBackupLogRepository backupLogRepository, IBackupHistoryRepository backupHistoryRepository, IConfigManager configManager, IBdGenderRepository genderRepository, IBookRequestLogic bookRequestLogic, IActivityHistoryLogic activityHistoryLogic)
        {
            _borrowerRepository = borrowerRepository;
            _classRepository = classRepository;
            _backupLogRepository = backupLogRepository;
            _backupHistoryRepository = backupHistoryRepository;
            _configManager = configManager;
            _genderRepository = genderRepository;
            _bookRequestLogic = bookRequestLogic;
            _activityHistoryLogic = activityHistoryLogic;
        }

        /// <summary>
        /// Registers every repository this class writes through, plus those of the two nested logic
        /// objects, so all their changes share one unit of work. The config manager is not a
        /// repository and is not added.
        /// </summary>
        public void AddRepositoriesToUnitOfWork(IUnitOfWork unitOfWork)
        {
            unitOfWork.AddRepository(_borrowerRepository);
            unitOfWork.AddRepository(_classRepository);
            unitOfWork.AddRepository(_backupLogRepository);
            unitOfWork.AddRepository(_backupHistoryRepository);
            unitOfWork.AddRepository(_genderRepository);

            _bookRequestLogic.AddRepositoriesToUnitOfWork(unitOfWork);
            _activityHistoryLogic.AddRepositoriesToUnitOfWork(unitOfWork);
        }

        /// <summary>
        /// Returns null for an unknown id. Otherwise each limit left null on the borrower is filled
        /// from the borrower's class, and a null class value becomes 0. For example, BooksAllowed
        /// null with class value 5 gives 5, and with class value null gives 0. The filled values
        /// are only set on the returned object; this method does not write them back.
        /// </summary>
        public Borrower GetBorrowerIncludingClassDefaults(long personId)
        {
            var borrower = _borrowerRepository.Get(personId);

            if (borrower == null)
                return null;

            var cls = _classRepository.Get(whereSql: "ClsCode = :pr_CLS_CODE ", parameters: new DbParameter("PR_CLS_CODE", borrower.ClsCode));

            if (!borrower.BooksAllowed.HasValue)
            {
                borrower.BooksAllowed = cls.BooksAllowed.GetValueOrDefault();
            }

            if (!borrower.ReservationsAllowed.HasValue)
            {
                borrower.ReservationsAllowed = cls.ReservationsAllowed.GetValueOrDefault();
            }

            if (!borrower.RenewalsAllowed.HasValue)
            {
                borrower.RenewalsAllowed = cls.RenewalsAllowed.GetValueOrDefault();
            }

            if (!borrower.LossesAllowed.HasValue)
            {
                borrower.LossesAllowed = cls.LossesAllowed.GetValueOrDefault();
            }

            return borrower;
        }

        /// <summary>
        /// Returns true only when validation passed and no exception was raised. The three counts
        /// are raised even when validateOnly is set, so a dry run reports what a real run would do.
        /// An exception is caught rather than rethrown: it is logged and the result becomes false,
        /// and the messages are still saved under baId.
        /// </summary>
        public bool UploadCsv(string filename, string comments, bool validateOnly, bool allocateBarcodes, bool fullImport, long baId, out int insertCount, out int updateCount, out int classesHidden)
        {
            updateCount = 0;
            insertCount = 0;
            classesHidden = 0;
            // Length used to zero-pad barcodes allocated in this run.
            var barcodeLength = _configManager.GetUirLoginBarcodeLength();
            // Deleted borrowers are read as well, because a reinstated borrower keeps the barcode
            // they already hold.
            var currentBarcodes = MakeBarcodes(_borrowerRepository.GetAll());
            _messages = new List<string>();
            _markedClasses = new HashSet<string>();
            // Shared by every allocation in the run and only moves upward, so two borrowers never
            // get the same new number even though new numbers are not added to currentBarcodes.
            long nextBarcodeNo = 0;
            bool validated;

            try
            {
                AddMessage($"Processing {filename} {DateTime.UtcNow}");
                if (fullImport)
                {
                    AddMessage("Full import mode");
                }
                if (validateOnly)
                {
                    AddMessage("Validation only");
                }
                var list = ReadCsv(filename).ToList();
                AddMessage("Uploaded data contains " + list.Count + " records");
                // ValidateImport reports every missing column or field before returning, so one
                // run lists all such problems at once.
                validated = ValidateImport(list);

                // The per-row checks run only when ValidateImport passed, which guarantees
                // FirstNames and Surname are non-empty for the Length calls below.
                if (validated)
                {
                    AddMessage("Validating Class codes");
                    // Grouping is case-sensitive, so each spelling of a class code is checked
                    // against the database separately.
                    var classCounts = list.GroupBy(g => g.ClsCode).Select(s => new { ClsCode = s.Key, Count = s.Count() }).ToList();
                    foreach (var classCount in classCounts)
                    {
                        if (!_classRepository.Exists(classCount.ClsCode))
                        {
                            AddMessage("======== Class code not allocated for class " + classCount.ClsCode + " in the database - exiting ========");
                            validated = false;
                        }
                    }

                    var genders = _genderRepository.GetAll().Where(w => !w.DeletedInd).ToList();

                    foreach (var l in list)
                    {
                        if (l.FirstNames.Length > 50)
                        {
                            AddMessage("Borrower " + l.FirstNames + " " + l.Surname + " has first names longer than 50 chars.  Validation Failed.");
                            validated = false;
                        }

                        if (l.Surname.Length > 50)
                        {
                            AddMessage("Borrower " + l.FirstNames + " " + l.Surname + " has surname longer than 50 chars.  Validation Failed.");
                            validated = false;
                        }

                        // Gender must exactly equal a non-deleted gender code; no trimming or case
                        // folding is applied here.
                        if (!genders.Any(f => f.Gender == l.Gender))
                        {
                            AddMessage("Gender indicator not known.  Validation Failed: " + l.Gender);
                            validated = false;
                        }

                        // Duplicate names only produce a message; they do not fail validation.
                        // This count scans the whole list for each row.
                        var barcodeCount = list.Count(c => c.FirstNames == l.FirstNames && c.Surname == l.Surname);
                        if (barcodeCount > 1)
                        {
                            AddMessage($"{barcodeCount} entries found for {l.FirstNames} {l.Surname} - will use the most recently added record");
                        }
                    }
                }

                if (!validated)
                {
                    AddMessage("Errors found - could not complete uploading the new borrowers");
                }
                else
                {
                    AddMessage("Issuing Instructions");
                    foreach (var entCls in list)
                    {
                        // Deleted matches take precedence: active records are used only when no
                        // deleted record matches. Within the chosen set, the highest PersonId
                        // comes first and is the one updated.
                        var currentUsers = _borrowerRepository.GetByName(entCls.FirstNames, entCls.Surname, entCls.Gender).ToList();

                        var users = currentUsers.Where(w => w.DeletedInd).OrderByDescending(o => o.PersonId).ToList();

                        /** Exact match on deleted status or not **/
                        if (!users.Any())
                        {
                            users = currentUsers.Where(w => !w.DeletedInd).OrderByDescending(o => o.PersonId).ToList();
                        }

                        if (users.Count > 1)
                        {
                            AddMessage("Multiple records for " + entCls.FirstNames + " " + entCls.Surname + " - surname precedence currently only supports 1 entry per surname");
                        }

                        var oldCls = string.Empty;
                        // Class codes are stored upper-cased, so a row with "3b" is filed under
                        // "3B".
                        var newCls = entCls.ClsCode.ToUpper();

                        if (!users.Any())
                        {
                            AddMessage("Inserting new borrower " + entCls.FirstNames + " " + entCls.Surname + " to class " + newCls);
                            insertCount++;
                            if (!validateOnly)
                            {
                                var user = new Borrower
                                {
                                    FirstNames = entCls.FirstNames.Truncate(50).InitCaps(),
                                    Surname = entCls.Surname.Truncate(50).InitCaps(),
                                    Gender = entCls.Gender.Truncate(1).ToUpper(),
                                    ClsCode = newCls,
                                    DeletedInd = false,
                                    Barcode = entCls.Barcode,
                                    Notes = entCls.Notes,
                                    DateCreated = DateTime.UtcNow,
                                    CreatedBy = UserHelper.GetUserName()
                                };
                                // A barcode is generated only when the row supplies none. The
                                // search starts at one above the last number used; from 0 the
                                // first candidate is 1.
                                if (allocateBarcodes && string.IsNullOrEmpty(user.Barcode))
                                {
                                    nextBarcodeNo = GetNextBarcodeNo(currentBarcodes, nextBarcodeNo + 1);
                                    user.Barcode = FormatBarcode(nextBarcodeNo, barcodeLength);
                                    AddMessage("   Allocated barcode: " + user.Barcode);
                                }
                                _borrowerRepository.Insert(user);
                            }
                        }
                        else
                        {
                            var user = users.First();

                            oldCls = user.ClsCode;

                            // Case-insensitive, so "3b" against a stored "3B" counts as no class
                            // change; the row is still counted and saved as an update.
                            if (entCls.ClsCode.Equals(oldCls, StringComparison.InvariantCultureIgnoreCase))
                            {
                                AddMessage(user.FirstNames + " " + user.Surname + " " + user.Gender + " already assigned to class " + newCls);
                            }
                            else
                            {
                                AddMessage("Amending " + user.FirstNames + " " + user.Surname + " " + user.Gender + " from class " + oldCls + " to class " + newCls);
                            }

                            updateCount++;
                            if (!validateOnly)
                            {
                                /** The barcode may change,  ideally there would not be an issue if foreign keys were cascaded **/
                                user.ClsCode = newCls;
                                user.UpdatedBy = UserHelper.GetUserName();
                                user.LastUpdated = DateTime.UtcNow;
                                user.DeletedInd = false; /** Re-instate deleted records **/

                                // A blank barcode in the file never clears an existing one, and
                                // the file's notes are appended to the stored notes rather than
                                // replacing them.
                                if (!string.IsNullOrEmpty(entCls.Barcode))
                                {
                                    user.Barcode = entCls.Barcode;
                                }
                                user.Notes += entCls.Notes;
                                if (allocateBarcodes && string.IsNullOrEmpty(user.Barcode))
                                {
                                    nextBarcodeNo = GetNextBarcodeNo(currentBarcodes, nextBarcodeNo + 1);
                                    user.Barcode = FormatBarcode(nextBarcodeNo, barcodeLength);
                                    AddMessage("   Allocated barcode: " + user.Barcode);
                                }

                                _borrowerRepository.Update(user);
                            }
                        }

                        // Both the class left and the class joined are flagged, because each
                        // class's barcode printout changes. oldCls stays empty for inserts, so
                        // only the new class is flagged then.
                        if (!string.IsNullOrEmpty(oldCls))
                        {
                            FlagClassForPrinting(oldCls, validateOnly);
                        }

                        if (!string.IsNullOrEmpty(newCls))
                        {
                            FlagClassForPrinting(newCls, validateOnly);
                        }
                    }

                    if (fullImport)
                    {
                        // Runs after every row is applied, so borrowers just inserted or
                        // reinstated are already active and are matched against the list.
                        var borrowers = _borrowerRepository.GetAll().Where(w => !w.DeletedInd).ToList();
                        foreach (var borrower in borrowers)
                        {
                            // Retirement matches on first names and surname only, with a
                            // case-insensitive comparison. Gender and class are ignored.
                            if (!list.Any(a => string.Equals(a.FirstNames, borrower.FirstNames, StringComparison.InvariantCultureIgnoreCase) && string.Equals(a.Surname, borrower.Surname, StringComparison.InvariantCultureIgnoreCase)))
                            {
                                AddMessage("Deleting Borrower " + borrower.FirstNames + " " + borrower.Surname + " current class code is " + borrower.ClsCode + " and will be marked as deleted");
                                updateCount++;
                                if (validateOnly)
                                {
                                    continue;
                                }

                                // Unlisted borrowers are moved to class code "****"; this loop
                                // does not change DeletedInd.
                                borrower.ClsCode = "****"; /** Classcodes might change ***/
                                borrower.UpdatedBy = UserHelper.GetUserName();
                                borrower.LastUpdated = DateTime.UtcNow;

                                _borrowerRepository.Update(borrower);
                            }
                        }

                        var classes = _classRepository.GetAll().Where(w => !w.DeletedInd).ToList();
                        foreach (var cls in classes)
                        {
                            // Exact, case-sensitive comparison with the file's codes. A class
                            // referenced by the file was also un-hidden when it was flagged for
                            // printing above.
                            if (!list.Any(a => a.ClsCode == cls.ClsCode))
                            {
                                AddMessage("Deleting Class " + cls.ClsCode);
                                classesHidden++;
                                if (validateOnly)
                                {
                                    continue;
                                }

                                cls.DeletedInd = true;
                                cls.UpdatedBy = UserHelper.GetUserName();
                                cls.LastUpdated = DateTime.UtcNow;

                                _classRepository.Update(cls);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AddMessage("======== Exception raised - Attempting to  rollback        ========");
                AddMessage(string.Empty);
                AddMessage("Exception: " + ex.GetErrorMessage());

                validated = false;
            }
            
            SaveMessages(baId, _messages);

            return validated;
        }

        /// <summary>
        /// Builds a .NET "D" format, which pads with leading zeros to the given width. For example,
        /// 42 with length 6 gives "000042", and with length 0 or less gives "42". A number with
        /// more digits than the width is not cut short.
        /// </summary>
        public string FormatBarcode(long barcodeNo, short barcodeMaxLen)
        {
            var fmt = "D";
            if (barcodeMaxLen > 0)
            {
                fmt += barcodeMaxLen.ToString();
            }
            return string.Format("{0:" + fmt + "}", barcodeNo);
        }

        /// <summary>
        /// Find next free barcode - avoid the possiblity of uploading throwing index violations by duplicate barcodes
        /// </summary>
        public long GetNextBarcodeNo(Dictionary<long, long> barcodes, long nextBarcodeNo)
        {
            // ContainsValue scans the whole dictionary on each step. For example, existing
            // barcodes 1, 2 and 4 with a start of 1 give 3, and a later call starting at 4 gives
            // 5.
            while ((barcodes.ContainsValue(nextBarcodeNo)))
            {
                nextBarcodeNo++;
            }

            return nextBarcodeNo;
        }

        /// <summary>
        /// Maps PersonId to the numeric value of its barcode. Barcodes that do not parse as a long,
        /// including null or empty ones, are left out, so they never block a generated number. Add
        /// throws if the same PersonId appears twice.
        /// </summary>
        public Dictionary<long, long> MakeBarcodes(IEnumerable<BorrowerInclFeeViewModel> borrowers)
        {
            var codes = new Dictionary<long, long>();
            foreach (var borrower in borrowers)
            {
                if (long.TryParse(borrower.Barcode, out var code))
                {
                    codes.Add(borrower.PersonId, code);
                }
            }

            return codes;
        }

        /// <summary>
        /// Gives each listed borrower a newly generated barcode, replacing any it held, and flags
        /// the borrower's class for printing. Unlike UploadCsv, only barcodes of non-deleted
        /// borrowers are treated as taken. The caller's unit of work receives this class's
        /// repositories, and the caller is left to save it.
        /// </summary>
        public void AddBarcodesForPersonIds(IEnumerable<long> personIds, short barcodeMaxLen, IUnitOfWork unitOfWork)
        {
            unitOfWork.AddRepository(_borrowerRepository);
            unitOfWork.AddRepository(_classRepository);

            var barcodes = MakeBarcodes(_borrowerRepository.GetAll().Where(w => !w.DeletedInd));

            long nextBarcodeNo = 0;
            foreach (var personId in personIds)
            {
                nextBarcodeNo = GetNextBarcodeNo(barcodes, nextBarcodeNo + 1);

                var borrower = _borrowerRepository.Get(personId);
                borrower.Barcode = FormatBarcode(nextBarcodeNo, barcodeMaxLen);
                borrower.LastUpdated = DateTime.Now;
                borrower.UpdatedBy = UserHelper.GetUserName();
                _borrowerRepository.Update(borrower);

                var cls = _classRepository.Get(whereSql: "ClsCode = :pr_CLS_CODE ", parameters: new DbParameter("PR_CLS_CODE", borrower.ClsCode));

                // Skips the update when the class is already flagged, so a class shared by many
                // borrowers is written once per run rather than once per borrower.
                if (!cls.BarcodesNeedPrinting) /** Optimization **/
                {
                    cls.BarcodesNeedPrinting = true;
                    cls.LastUpdated = DateTime.Now;
                    cls.UpdatedBy = UserHelper.GetUserName();
                    _classRepository.Update(cls);
                }
            }
        }

        /// <summary>
        /// For each required column, an all-empty result is reported apart from a partly empty one,
        /// which tells a missing or misnamed header from gaps in the data. An empty list counts as
        /// all-empty for every column, so it fails validation.
        /// </summary>
        bool ValidateImport(List<BorrowerImport> imports)
        {
            var valid = true;
            AddMessage("");
            var allFirstNamesMissing = imports.All(f => string.IsNullOrEmpty(f.FirstNames));
            if (allFirstNamesMissing)
            {
                AddMessage("No firstnames specified");
                valid = false;
            }
            else
            {
                var anyFirstNamesMissing = imports.Any(a => string.IsNullOrEmpty(a.FirstNames));
                if (anyFirstNamesMissing)
                {
                    AddMessage("One or more firstnames missing");
                    valid = false;
                }
            }


            var allSurnamesMissing = imports.All(a => string.IsNullOrEmpty(a.Surname));
            if (allSurnamesMissing)
            {
                AddMessage("No surnames specified");
                valid = false;
            }
            else
            {
                var anySurnamesMissing = imports.Any(a => string.IsNullOrEmpty(a.Surname));
                if (anySurnamesMissing)
                {
                    AddMessage("One or more surnames missing");
                    valid = false;
                }
            }

            var allGendersMissing = imports.All(a => string.IsNullOrEmpty(a.Gender));
            if (allGendersMissing)
            {
                AddMessage("No Genders specified");
                valid = false;
            }
            else
            {
                var anyGendersMissing = imports.Any(a => string.IsNullOrEmpty(a.Gender));
                if (anyGendersMissing)
                {
                    AddMessage("One or more genders missing");
                    valid = false;

                }
            }

            var allClassCodesMissing = imports.All(a => string.IsNullOrEmpty(a.ClsCode));
            if (allClassCodesMissing)
            {
                AddMessage("No Classcodes specified");
                valid = false;
            }
            else
            {
                var anyClassCodesMissing = imports.Any(a => string.IsNullOrEmpty(a.ClsCode));
                if (anyClassCodesMissing)
                {
                    AddMessage("One or more Classcodes missing");
                    valid = false;
                }
            }

            // Barcodes may be absent, but a supplied one longer than 25 characters fails the whole
            // import.
            var barcodeTooLong = imports.Any(a => a.Barcode != null && a.Barcode.Length > 25);
            if (barcodeTooLong)
            {
                AddMessage("Exceeded the maximum allowed barcode length of 25 characters");
                valid = false;
            }
            return valid;
        }

        /// <summary>
        /// Depends on _messages having been created by UploadCsv; called before that, it throws a
        /// NullReferenceException.
        /// </summary>
        void AddMessage(string message)
        {
            _messages.Add(message);
        }

        /// <summary>
        /// Writes one BackupHistory row per message, in log order, all under the same backup id.
        /// </summary>
        void SaveMessages(long backupId, IEnumerable<string> messages)
        {
            foreach (var message in messages)
            {
                _backupHistoryRepository.Insert(new BackupHistory { BaId = backupId, Notes = message });
            }
        }

        IEnumerable<BorrowerImport> ReadCsv(string path)
        {
            var lines = File.ReadAllLines(path);
            if (lines.Any())
            {
                // Only the header row is upper-cased. Data values keep their original case. The
                // reader upper-cases the map's names the same way, so each finds its column.
                lines[0] = lines[0].ToUpper();
            }

            // The reader takes its settings when it is made, so they are set before.
            var configuration = new CsvConfiguration(CultureInfo.CurrentCulture) { PrepareHeaderForMatch = args => args.Header.ToUpper() };
            configuration.IgnoreBlankLines = true; /**Can also use a Predicate for more fine grained control **/
            // Drops rows whose fields are all empty, such as ",,,", which IgnoreBlankLines alone
            // would keep.
            configuration.ShouldSkipRecord = args => args.Record.All(f => string.IsNullOrEmpty(f));
            configuration.TrimOptions = TrimOptions.Trim;
            // With no handler, a missing column leaves the property at its default instead of
            // throwing, and ValidateImport then reports it as missing.
            configuration.MissingFieldFound = null;

            using (var tr = TextReaderUtils.GetTextReader(lines))
            using (var csv = new CsvReader(tr, configuration))
            {
                csv.Context.RegisterClassMap<BorrowerImportClassMap>();
                // GetRecords is lazy, so the records are read into a list before the reader and
                // text reader are disposed.
                var records = csv.GetRecords<BorrowerImport>().ToList();
                return records;
            }
        }

        /// <summary>
        /// Each class code is flagged and logged at most once per run, though old and new classes
        /// of many rows may name it again. In a dry run the code is still recorded and logged, but
        /// nothing is written.
        /// </summary>
        void FlagClassForPrinting(string clsCode, bool validateOnly)
        {
            if (_markedClasses.Contains(clsCode))
            {
                return; /** Do not duplicate **/
            }
            _markedClasses.Add(clsCode);

            AddMessage("   Marking Class Code for class " + clsCode + " as requiring barcode printout");
            if (!validateOnly)
            {
                MarkClassBarcodesNeedPrinting(clsCode);
            }
        }

        /// <summary>
        /// Also clears the class's DeletedInd, so a hidden class is restored when a borrower moves
        /// into or out of it.
        /// </summary>
        public void MarkClassBarcodesNeedPrinting(string clsCode)
        {
            var cls = _classRepository.Get(whereSql: "ClsCode = :pr_CLS_CODE ", parameters: new DbParameter("PR_CLS_CODE", clsCode));

            cls.DeletedInd = false;
            cls.BarcodesNeedPrinting = true;
            cls.LastUpdated = DateTime.UtcNow;
            cls.UpdatedBy = UserHelper.GetUserName();

            _classRepository.Update(cls);
        }
    }
}
