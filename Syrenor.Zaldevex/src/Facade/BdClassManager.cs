/*
 * Manages classes. It lists them in several filtered and sorted forms, looks one up by code, and
 * runs inserts, updates, deletes and printed-barcode marks each in their own unit-of-work
 * transaction. Filtering by deleted flag, by year and by sort order happens in memory on the
 * repository's full list. CanDelete checks the borrower and transaction repositories and reports
 * every blocking reason in one message, using the class label from configuration; Delete does not
 * call it. Most calls first replace the shared logging context with their argument.
 */
using System.Collections.Generic;
using System.Linq;
using Syrenor.Zaldevex.Common.Extensions;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Interfaces.Facade;
using Syrenor.Zaldevex.Interfaces.Logic;
using Syrenor.Zaldevex.Model;
using Syrenor.Lib.Common;

namespace Syrenor.Zaldevex.Facade
{
    public class BdClassManager : BaseManager, IBdClassManager
    {
        private readonly IBdClassRepository _bdClassRepository;
        private readonly IBorrowerRepository _borrowerRepository;
        private readonly IBdClassViewModelRepository _bdClassViewModelRepository;
        private readonly IActivityHistoryLogic _activityHistoryLogic;
        private readonly IUnitOfWork _unitOfWork;
        private readonly ITransRepository _transRepository;
        private readonly IConfigManager _configManager;

        public BdClassManager(IBdClassRepository bdClassRepository, IBorrowerRepository borrowerRepository,
            IBdClassViewModelRepository bdClassViewModelRepository,
            IActivityHistoryLogic activityHistoryLogic, IUnitOfWork unitOfWork, ITransRepository transRepository,
            IConfigManager configManager)
        {
            _bdClassRepository = bdClassRepository;
            _borrowerRepository = borrowerRepository;
            _bdClassViewModelRepository = bdClassViewModelRepository;
            _activityHistoryLogic = activityHistoryLogic;
            _unitOfWork = unitOfWork;
            _transRepository = transRepository;
            _configManager = configManager;
        }

        public IEnumerable<BdClass> GetAll() => _bdClassRepository.GetAll();

        /// <summary>
        /// Drops classes whose DeletedInd is set and keeps repository order with no sorting, unlike
        /// GetAllActive below.
        /// </summary>
        public IEnumerable<BdClass> GetAllNotDeleted() => _bdClassRepository.GetAll().Where(c => !c.DeletedInd);

        /// <summary>
        /// Sorted by year first, then by class code, so the classes of one year sit together.
        /// </summary>
        public IEnumerable<BdClass> GetAllActive() =>
            _bdClassRepository.GetAll().Where(c => !c.DeletedInd).OrderBy(c => c.YearCode).ThenBy(c => c.ClsCode);

        public BdClass Get(string clsCode)
        {
            CreateLoggingContext(nameof(clsCode), clsCode);

            // The parameter name from nameof is "clsCode", which must match the :clsCode
            // placeholder in the filter text.
            return _bdClassRepository.Get("ClsCode=:clsCode", new DbParameter(nameof(clsCode), clsCode));
        }

        public void MarkBarcodesAsPrinted(IEnumerable<string> clsCodes)
        {
            // Puts the whole code sequence into the logging context as one value.
            CreateLoggingContext(nameof(clsCodes), clsCodes);

            _unitOfWork.DoTransaction(() =>
                _bdClassRepository.MarkClassesAsPrinted(clsCodes)
            );
        }

        public void Insert(BdClass bdClass)
        {
            CreateLoggingContext(nameof(bdClass), bdClass);

            _unitOfWork.DoTransaction(
                () =>
                {
                    _bdClassRepository.Insert(bdClass);
                });
        }

        public void Update(BdClass bdClass)
        {
            CreateLoggingContext(nameof(bdClass), bdClass);

            _unitOfWork.DoTransaction(
                () =>
                {
                    _bdClassRepository.Update(bdClass);
                });
        }

        /// <summary>
        /// Builds one message naming every reason that blocks deletion, joined by ", " and ending
        /// with ".". For example, with borrowers and loans it reads
        /// "&lt;SomeOf&gt;&lt;label&gt;, &lt;SomeTransactionsForA&gt;&lt;label&gt;.". An empty message
        /// means the class can be deleted.
        /// </summary>
        public bool CanDelete(string clsCode, out string message)
        {
            CreateLoggingContext(nameof(clsCode), clsCode);

            message = string.Empty;

            // Read once and used in both reasons, so each part of the message names the label from
            // the config manager's GetClassLabel.
            var borrowerLabel = _configManager.GetClassLabel();

            // Any borrower counts here, including ones flagged deleted, unlike in
            // HasUnhiddenBorrowers.
            if (_borrowerRepository.GetForClass(clsCode).Any())
            {
                if (!string.IsNullOrEmpty(message))
                {
                    message += ", ";
                }

                message += Labels.SomeOf + borrowerLabel;
            }

            // Transactions are matched on the CLAS_CODE column; with only these present, the
            // result is SomeTransactionsForA plus the label, then ".".
            if (_transRepository.GetAll("CLAS_CODE=:clsCode", new DbParameter("clsCode", clsCode)).Any())
            {
                if (!string.IsNullOrEmpty(message))
                {
                    message += ", ";
                }

                message += Labels.SomeTransactionsForA + borrowerLabel;
            }

            // The full stop is added only when at least one reason was found, so an allowed delete
            // returns an empty message and true.
            if (!string.IsNullOrEmpty(message))
            {
                message += ".";
            }

            return string.IsNullOrEmpty(message);
        }

        public void Delete(string clsCode)
        {
            CreateLoggingContext(nameof(clsCode), clsCode);

            _unitOfWork.DoTransaction(
                () =>
                {
                    _bdClassRepository.Delete(clsCode);
                });
        }

        public bool Exists(string clsCode)
        {
            CreateLoggingContext(nameof(clsCode), clsCode);

            return _bdClassRepository.Exists(clsCode);
        }

        /// <summary>
        /// View models are ordered by their own SortOrder, with class code breaking ties.
        /// </summary>
        public IEnumerable<BdClassViewModel> GetAllActiveViewModels() =>
            _bdClassViewModelRepository.GetAll().Where(c => !c.DeletedInd)
                .OrderBy(c => c.SortOrder).ThenBy(c => c.ClsCode);

        public IEnumerable<BdClass> GetForYear(string yearCode)
        {
            CreateLoggingContext(nameof(yearCode), yearCode);

            // Matches the year code exactly, deleted classes included.
            return _bdClassRepository.GetAll().Where(c => c.YearCode == yearCode);
        }

        public bool HasUnhiddenBorrowers(string clsCode)
        {
            var borrowers = _borrowerRepository.GetForClass(clsCode);

            // True when at least one borrower of the class is not flagged deleted; a class with no
            // borrowers gives false.
            return borrowers.Any(b => !b.DeletedInd);
        }
    }
}
