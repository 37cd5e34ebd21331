using System;
using System.Collections.Generic;
using System.Linq;
using Syrenor.Zaldevex.Common.Helpers;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Interfaces.Facade;
using Syrenor.Zaldevex.Interfaces.Logic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Facade
{
    /// <summary>
    /// This class contains business components which are only to do with Borrowers
    /// </summary>
    public class BorrowerManager : BaseManager, IBorrowerManager
    {
        // Repository fields
        private readonly IBackupLogRepository _backupLogRepository;
        private readonly IBorrowerFeePaidRepository _borrowerFeePaidRepository;
        private readonly IBorrowerRepository _borrowerRepository;
        private readonly IBorrowerViewModelRepository _borrowerViewModelRepository;
        private readonly IBdClassRepository _bdClassRepository;

        // Manager fields
        private readonly IBdClassManager _bdClassManager;
        private readonly IConfigManager _configManager;

        // Logic fields
        private readonly IClassBorrowerLogic _classBorrowerLogic;
        private readonly IUnitOfWork _unitOfWork;
        private readonly IActivityHistoryLogic _activityHistoryLogic;
        private readonly IReservationLogic _reservationLogic;
        private readonly IBookRequestLogic _bookRequestLogic;
        private readonly ITransactionProcessorLogic _transactionProcessorLogic;
        private readonly IBorrowerLogic _borrowerLogic;

        /// <summary>
        /// Constructor which uses DI to populate the repositories, managers and logic components
        /// </summary>
        #region "Constructor"

        public BorrowerManager(IBorrowerRepository borrowerRepository, IClassBorrowerLogic classBorrowerLogic,
            IBdClassManager bdClassManager, IBorrowerViewModelRepository borrowerViewModelRepository,
            IUnitOfWork unitOfWork, IConfigManager configManager,
            IBdClassRepository bdClassRepository, IBorrowerFeePaidRepository borrowerFeePaidRepository,
            IActivityHistoryLogic activityHistoryLogic, IReservationLogic reservationLogic,
            IBookRequestLogic bookRequestLogic, ITransactionProcessorLogic transactionProcessorLogic,
            IBorrowerLogic borrowerLogic,
            IBackupLogRepository backupLogRepository)
        {
            _borrowerRepository = borrowerRepository;
            _classBorrowerLogic = classBorrowerLogic;
            _bdClassManager = bdClassManager;
            _borrowerViewModelRepository = borrowerViewModelRepository;
            _unitOfWork = unitOfWork;
            _configManager = configManager;
            _bdClassRepository = bdClassRepository;
            _borrowerFeePaidRepository = borrowerFeePaidRepository;
            _activityHistoryLogic = activityHistoryLogic;
            _reservationLogic = reservationLogic;
            _bookRequestLogic = bookRequestLogic;
            _transactionProcessorLogic = transactionProcessorLogic;
            _borrowerLogic = borrowerLogic;
            _backupLogRepository = backupLogRepository;
        }

        #endregion

        #region "Get Methods"

        /// <summary>
        ///     Get all the Borrowers
        /// </summary>
        public IEnumerable<BorrowerInclFeeViewModel> GetAll()
        {
            return _borrowerRepository.GetAll();
        }

        /// <summary>
        ///     Get a Borrower by their id
        /// </summary>
        public Borrower Get(long personId)
        {
            CreateLoggingContext(nameof(personId), personId);

            return _borrowerRepository.Get(personId);
        }

        public Borrower GetIncludingClassDefaults(long personId)
        {
            CreateLoggingContext(nameof(personId), personId);

            return _classBorrowerLogic.GetBorrowerIncludingClassDefaults(personId);
        }

        public short GetYearNoForBorrower(long personId)
        {
            CreateLoggingContext(nameof(personId), personId);

            return _borrowerRepository.GetYearNoForBorrower(personId);
        }

        #endregion

        #region "Write Methods"

        /// <summary>
        ///     Insert a new Borrower
        /// </summary>
        public long Insert(Borrower borrower)
        {
            CreateLoggingContext(nameof(borrower), borrower);
            var rtVal = 0L;

            // Need to put in a single transaction
            _unitOfWork.DoTransaction(() =>
            {
                rtVal = _borrowerRepository.Insert(borrower);
            });

            return rtVal;
        }

        /// <summary>
        ///     Update a Borrower
        /// </summary>
        public void Update(Borrower borrower)
        {
            CreateLoggingContext(nameof(borrower), borrower);

            _unitOfWork.AddRepository(_borrowerRepository);

            _reservationLogic.AddRepositoriesToUnitOfWork(_unitOfWork);
            _activityHistoryLogic.AddRepositoriesToUnitOfWork(_unitOfWork);

            var existing = _borrowerRepository.Get(borrower.PersonId);
            var removing = !existing.DeletedInd && borrower.DeletedInd;

            // Need to put all in a single transaction
            _unitOfWork.DoTransaction(() =>
            {
                _borrowerRepository.Update(borrower);
                if (removing)
                    _reservationLogic.RemoveAllForBorrower(borrower.PersonId);
            });
        }

        /// <summary>
        ///     Delete the Borrower with the specified PersonId
        /// </summary>
        public void Delete(long personId)
        {
            CreateLoggingContext(nameof(personId), personId);

            var reason = "";
            if (!CanDelete(personId, out reason))
                throw new Exception(string.Format("Borrower with Id {0} cannot be deleted because: {1}", personId,
                    reason));

            _classBorrowerLogic.AddRepositoriesToUnitOfWork(_unitOfWork);
            _bookRequestLogic.AddRepositoriesToUnitOfWork(_unitOfWork);
            _transactionProcessorLogic.AddRepositoriesToUnitOfWork(_unitOfWork);
            _borrowerLogic.AddRepositoriesToUnitOfWork(_unitOfWork);

            // Need to put all in a single transaction
            _unitOfWork.DoTransaction(() =>
            {
                _borrowerLogic.RemoveBorrower(_borrowerRepository.Get(personId));
            });
        }

        /// <summary>
        ///     Deletes all borrowers that are currently leavers
        /// </summary>
        public int DeleteAllLeavers()
        {
            _classBorrowerLogic.AddRepositoriesToUnitOfWork(_unitOfWork);
            _bookRequestLogic.AddRepositoriesToUnitOfWork(_unitOfWork);
            _transactionProcessorLogic.AddRepositoriesToUnitOfWork(_unitOfWork);
            _borrowerLogic.AddRepositoriesToUnitOfWork(_unitOfWork);
            var deletedCount = DeleteAllLeaversInternal();

            return deletedCount;
        }

        private int DeleteAllLeaversInternal()
        {
            var deletedCount = 0;
            var borrowers = _borrowerRepository.GetAll().Where(b => b.ClsCode == Constants.DELETED_BORROWERS_CLASS)
                .ToList();
            foreach (var borrower in borrowers)
                if (_borrowerLogic.CanRemoveBorrower(borrower.PersonId))
                    _unitOfWork.DoTransaction(() =>
                    {
                        _borrowerLogic.RemoveBorrower(borrower);
                        deletedCount++;
                    });

            return deletedCount;
        }

        #endregion

        #region "Other Methods"

        /// <summary>
        ///     Does a borrower already exist with the specified barcode?
        /// </summary>
        public bool BarcodeExists(string barcode)
        {
            CreateLoggingContext(nameof(barcode), barcode);

            return _borrowerRepository.BarcodeExists(barcode);
        }

        /// <summary>
        ///     Returns a borrower matching the barcode
        /// </summary>
        public Borrower GetBorrowerByBarcode(string barcode)
        {
            CreateLoggingContext(nameof(barcode), barcode);

            return _borrowerRepository.GetBorrowerByBarcode(barcode);
        }

        /// <summary>
        ///     Get all the current pupils (not those who have left the school)
        /// </summary>
        public IEnumerable<Borrower> GetAllCurrent()
        {
            var borrowers = new List<Borrower>();

            var activeClasses = _bdClassManager.GetAllActive();
            foreach (var cls in activeClasses)
                borrowers.AddRange(
                    _borrowerRepository.GetForClass(cls.ClsCode)
                        .Where(x => x.ClsCode != Constants.DELETED_BORROWERS_CLASS)
                );

            var orderedBorrowers = borrowers
                .OrderBy(x => x.ClsCode)
                .ThenBy(x => x.Surname);

            return orderedBorrowers;
        }

        /// <summary>
        ///     Get all the current pupils in a specified class (those who have not yet left the school)
        /// </summary>
        public IEnumerable<Borrower> GetAllCurrentForClass(string clsCode)
        {
            CreateLoggingContext(nameof(clsCode), clsCode);

            var borrowers = _borrowerRepository.GetForClass(clsCode)
                .Where(x => x.ClsCode != Constants.DELETED_BORROWERS_CLASS)
                .OrderBy(x => x.ClsCode)
                .ThenBy(x => x.Surname);

            return borrowers;
        }

        /// <summary>
        ///     Get all the current pupils in a specified class
        /// </summary>
        public IEnumerable<BorrowerViewModel> GetAllCurrentViewModelsForClass(string clsCode)
        {
            CreateLoggingContext(nameof(clsCode), clsCode);

            var borrowers = _borrowerViewModelRepository.GetAllForClass(clsCode)
                .Where(x => x.ClsCode != Constants.DELETED_BORROWERS_CLASS)
                .OrderBy(x => x.ClsCode)
                .ThenBy(x => x.Surname);

            return borrowers;
        }

        /// <summary>
        ///     Gets all the current borrowers with this ISBN on loan, but not yet been sent notifications
        /// </summary>
        public IEnumerable<Borrower> GetAllUnreviewedForIsbn(string isbn)
        {
            CreateLoggingContext(nameof(isbn), isbn);

            var borrowers = _borrowerRepository.GetAllUnreviewedForIsbn(isbn);

            return borrowers;
        }

        public bool CanDelete(long personId, out string message)
        {
            CreateLoggingContext(nameof(personId), personId);

            message = _borrowerLogic.CanRemoveBorrowerWithReasonWhyNot(personId);
            return string.IsNullOrEmpty(message);
        }

        /// <summary>
        ///     Determines whether the borrower exists
        /// </summary>
        public bool Exists(long personId)
        {
            CreateLoggingContext(nameof(personId), personId);

            return _borrowerRepository.Get(personId) != null;
        }

        /// <summary>
        ///     For the current borrowers, returns the maximum barcode number required
        /// </summary>
        public short BorrowersToResetMaxNumber(short barcodeStartNumber)
        {
            CreateLoggingContext(nameof(barcodeStartNumber), barcodeStartNumber);

            var maxBarcode = (short)(GetAllCurrent().Count(x => x.ClsCode != Constants.DELETED_BORROWERS_CLASS) +
                                     barcodeStartNumber);

            return maxBarcode;
        }

        /// <summary>
        ///     Resets all the borrower barcodes
        ///     The current pupils are gathered, in any order, and numbered from the start number. These are then saved and the
        ///     PupilBarcodesNeedPrinting flagged.
        /// </summary>
        public void ResetBarcodesFrom(short barcodeStartNumber)
        {
            CreateLoggingContext(nameof(barcodeStartNumber), barcodeStartNumber);

            var ignoreUnpaid = _configManager.DontIssueBarcodeUntilPaid();
            var paidPersonIds = ignoreUnpaid
                ? _borrowerFeePaidRepository.GetAll().Where(x => x.Approved).Select(x => x.PersonId).ToList()
                : new List<long>();
            var borrowers = GetAllCurrent()
                .Where(x => x.ClsCode != Constants.DELETED_BORROWERS_CLASS)
                .OrderBy(x => x.ClsCode)
                .ThenBy(x => x.Surname)
                .ThenBy(x => x.FirstNames)
                .ToList();

            var existingBarcodes = borrowers.Select(b => b.Barcode).Distinct();

            _unitOfWork.AddRepository(_borrowerRepository);
            _unitOfWork.AddRepository(_bdClassRepository);
            _unitOfWork.AddRepository(_borrowerFeePaidRepository);

            var counter = barcodeStartNumber;
            var barcodeMaxLen = _configManager.GetUirLoginBarcodeLength();
            _unitOfWork.DoTransaction(() =>
            {
                foreach (var borrower in borrowers)
                {
                    if (ignoreUnpaid && !paidPersonIds.Contains(borrower.PersonId))
                        continue;

                    var barcode = _classBorrowerLogic.FormatBarcode(counter, barcodeMaxLen);
                    while (existingBarcodes.Contains(barcode))
                    {
                        counter++;
                        barcode = _classBorrowerLogic.FormatBarcode(counter, barcodeMaxLen);
                    }

                    borrower.Barcode = barcode;
                    _borrowerRepository.Update(borrower);
                    counter++;
                }

                var classes = _bdClassManager.GetAllActive().Where(c => c.ClsCode != Constants.ADMIN_CLASS)
                    .ToList();

                foreach (var cls in classes)
                {
                    cls.BarcodesNeedPrinting = true;
                    _bdClassRepository.Update(cls);
                }
            });
        }

        /// <summary>
        ///     Adds barcodes to the list of Borrower record which do not have one.
        /// </summary>
        /// <param name="personIds">The list of PersonId of those Borrowers</param>
        public void AddBarcodesForPersonIds(List<long> personIds)
        {
            CreateLoggingContext(nameof(personIds), personIds);

            var barcodeMaxLen = _configManager.GetUirLoginBarcodeLength();
            _unitOfWork.DoTransaction(() =>
            {
                _classBorrowerLogic.AddBarcodesForPersonIds(personIds, barcodeMaxLen, _unitOfWork);
            });
        }

        /// <summary>
        ///     Formats a barcode. Used by the UserLogin screen to format the input when login search scanning
        /// </summary>
        public string FormatBarcode(long barcodeNo, short barcodeMaxLen)
        {
            CreateLoggingContext(new Dictionary<string, object>
            {
                { nameof(barcodeNo), barcodeNo },
                { nameof(barcodeMaxLen), barcodeMaxLen }
            });

            var barcode = _classBorrowerLogic.FormatBarcode(barcodeNo, barcodeMaxLen);
            return barcode;
        }

        /// <summary>
        ///     Get all the current pupils in a specified class (those who have not yet left the school)
        /// </summary>
        public IEnumerable<Borrower> GetAllCurrentForClassUnpaid(string clsCode)
        {
            CreateLoggingContext(nameof(clsCode), clsCode);

            var pupils = _borrowerRepository.GetForClass(clsCode).Where(x => x.ClsCode != Constants.ADMIN_CLASS)
                .OrderBy(x => x.ClsCode)
                .ThenBy(x => x.Surname).ToList();

            var feesPaid = _borrowerFeePaidRepository.GetAll()
                .Where(x => x.Approved && pupils.Any(p => p.PersonId == x.PersonId)).ToList();
            foreach (var feePaid in feesPaid)
                if (pupils.Any(x => x.PersonId == feePaid.PersonId))
                {
                    var pupilPaid = pupils.Single(x => x.PersonId == feePaid.PersonId);
                    pupils.Remove(pupilPaid);
                }

            return pupils;
        }

        /// <summary>
        ///     Sets all 4 limit values (books, reservations, renewals, losses) of all borrowers to NULL which will inherit from
        ///     their class, or school defaults
        /// </summary>
        public void ResetDefaults()
        {
            var positive = _borrowerRepository.GetAll().Where(b => b.DeletedInd == false);
            _unitOfWork.DoTransaction(() =>
            {
                foreach (var borrower in positive)
                {
                    borrower.BooksAllowed = null;
                    borrower.ReservationsAllowed = null;
                    borrower.RenewalsAllowed = null;
                    borrower.LossesAllowed = null;
                    borrower.LastUpdated = DateTime.Now;
                    borrower.UpdatedBy = UserHelper.GetUserName();
                    _borrowerRepository.Update(borrower);
                }
            });
        }

        /// <summary>
        ///     Sets all 4 limit values (books, reservations, renewals, losses) of all specified borrowers to NULL which will
        ///     inherit from their class, or school defaults
        /// </summary>
        public void ResetDefaults(IEnumerable<long> personIds)
        {
            var borrowers = _borrowerRepository.GetAll().Where(b => b.ClsCode != Constants.DELETED_BORROWERS_CLASS &&
                                                                    personIds.Any(p => p == b.PersonId));
            _unitOfWork.DoTransaction(() =>
            {
                foreach (var borrower in borrowers)
                {
                    borrower.BooksAllowed = null;
                    borrower.ReservationsAllowed = null;
                    borrower.RenewalsAllowed = null;
                    borrower.LossesAllowed = null;
                    borrower.LastUpdated = DateTime.Now;
                    borrower.UpdatedBy = UserHelper.GetUserName();
                    _borrowerRepository.Update(borrower);
                }
            });
        }

        /// <summary>
        ///     Promote the students for a new year
        /// </summary>
        public void DoYearEnd(List<BdClass> classes, List<BorrowerInclFeeViewModel> borrowers)
        {
            _unitOfWork.AddRepository(_borrowerRepository);
            _unitOfWork.AddRepository(_bdClassRepository);
            // Need to do it all in a transaction
            _unitOfWork.DoTransaction(() =>
            {
                //Remove barcode and set as deleted, all those currently at year 13
                var at13 = borrowers.Where(b => _borrowerRepository.GetYearNoForBorrower(b.PersonId) == 13);

                foreach (var borrower in at13)
                {
                    borrower.ClsCode = Constants.DELETED_BORROWERS_CLASS;
                    borrower.DeletedInd = true;
                    borrower.Barcode = null;
                    _borrowerRepository.Update(borrower);
                }

                //Promote everyone which has been allocated a class for next year
                var stillHere = borrowers.Where(b => !string.IsNullOrEmpty(b.ClsCodeNextYear) &&
                                                     b.ClsCodeNextYear != Constants.DELETED_BORROWERS_CLASS);

                foreach (var borrower in stillHere)
                {
                    borrower.ClsCode = borrower.ClsCodeNextYear;
                    borrower.ClsCodeNextYear = null;
                    _borrowerRepository.Update(borrower);
                }

                var configManager = _configManager;

                if (configManager.PupilBarcodesInUse())
                {
                    var newClasses = classes.Where(c => c.IsNew);
                    foreach (var cls in newClasses)
                    {
                        cls.BarcodesNeedPrinting = true;
                        _bdClassRepository.Update(cls);
                    }
                }
            });
        }

        /// <summary>
        ///     Saves the class and year changes from the 'pupils' tab in the year end management facility
        /// </summary>
        public void SaveYearEndChanges(List<BdClass> classes, List<BorrowerInclFeeViewModel> borrowers)
        {
            _unitOfWork.AddRepository(_bdClassRepository);
            _unitOfWork.AddRepository(_borrowerRepository);

            // Need save in one transaction
            _unitOfWork.DoTransaction(() =>
            {
                foreach (var cls in classes)
                {
                    cls.LastUpdated = DateTime.Now;
                    cls.UpdatedBy = UserHelper.GetUserName();
                    _bdClassRepository.Update(cls);
                }

                foreach (var borrower in borrowers)
                {
                    borrower.LastUpdated = DateTime.Now;
                    borrower.UpdatedBy = UserHelper.GetUserName();
                    _borrowerRepository.Update(borrower);
                }
            });
        }

        /// <summary>
        ///     Save the borrowers, primarily changing their limits from the borrower admin grid
        /// </summary>
        public void SaveBorrowers(List<BorrowerInclFeeViewModel> borrowers)
        {
            _unitOfWork.AddRepository(_borrowerRepository);

            // Need in a single transaction
            _unitOfWork.DoTransaction(() =>
            {
                foreach (var borrower in borrowers)
                {
                    borrower.LastUpdated = DateTime.Now;
                    borrower.UpdatedBy = UserHelper.GetUserName();
                    _borrowerRepository.Update(borrower);
                }
            });
        }

        /// <summary>
        /// Upload data from the csv
        /// </summary>
        public bool UploadCsv(string filename, string comments, bool validateOnly, bool deleteLeavers, bool allocateBarcodes, bool fullImport,
                              out long baId, out int insertCount, out int updateCount, out int classesHidden, out int leaversDeleted)
        {
            var logId = 0L;
            int inserted = 0, updated = 0, hidden = 0, deleted = 0;
            var ok = false;

            // repositories
            _classBorrowerLogic.AddRepositoriesToUnitOfWork(_unitOfWork);
            // log borrower upload
            _unitOfWork.AddRepository(_backupLogRepository);
            // validate and import
            // 2 transactions as validate can load a lot of data, so we need to commit that
            // before import
            logId = InsertBackupLog(filename, comments);
            baId = logId;
            _unitOfWork.DoTransaction(() =>
            {
                ok = _classBorrowerLogic.UploadCsv(filename, comments, validateOnly, allocateBarcodes, fullImport, logId, out inserted, out updated, out hidden);
            });
            _unitOfWork.DoTransaction(() =>
            {
                if (ok && !validateOnly && deleteLeavers)
                    deleted = DeleteAllLeaversInternal();
            });
            // update backup log result
            UpdateBackupLogResult(baId, validateOnly, ok);

            baId = logId;
            insertCount = inserted;
            updateCount = updated;
            classesHidden = hidden;
            leaversDeleted = deleted;

            return ok;
        }

        private long InsertBackupLog(string filename, string comments)
        {
            var newId = 0L;
            _unitOfWork.DoTransaction(() =>
            {
                newId = _backupLogRepository.Insert(new BackupLog
                {
                    Date = DateTime.Now,
                    Type = "Input",
                    Action = "BorrowerUpload",
                    UserId = UserHelper.GetUserName(),
                    Comments = comments,
                    FileName = filename,
                    Result = "Fail"
                });
            });
            return newId;
        }

        private void UpdateBackupLogResult(long baId, bool validateOnly, bool ok)
        {
            string result;
            if (validateOnly)
                result = ok ? "Validate-Ok" : "Validate-Fail";
            else
                result = ok ? "Success" : "Fail";
            _backupLogRepository.UpdateResult(baId, result);
        }

        #endregion
    }
}
