/*
 * Manages spine labels for catalogue copies. Label rows, which hold a barcode, can be counted,
 * listed as AddBooksView rows, cleared, regenerated and marked printed. ClearData and
 * GenerateLabels take a flag ("A", "X" or "F") that selects which set to work on, run inside the
 * unit of work's DoTransaction, and raise a progress event before each record and once more at the
 * end. UpdateAllToPrinted stamps DatePrint on each given barcode in one transaction. The
 * constructor registers the repositories, and the logic's own, with the shared unit of work so
 * these transactions cover them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Interfaces.Facade;
using Syrenor.Zaldevex.Interfaces.Logic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Facade
{
    public class CatalogueSpineLabelManager : ICatalogueSpineLabelManager
    {
        private readonly ICatalogueSpineLabelRepository _catalogueSpineLabelRepository;
        private readonly IUnitOfWork _unitOfWork;
        private readonly IAddBooksViewRepository _addBooksViewRepository;
        private readonly ICatalogueRepository _catalogueRepository;
        private readonly IRefBookRepository _refBookRepository;
        private readonly IRefSubjectRepository _refSubjectRepository;
        private readonly ICatalogueSpineLabelLogic _catalogueSpineLabelLogic;

        public CatalogueSpineLabelManager(ICatalogueSpineLabelRepository catalogueSpineLabelRepository, IUnitOfWork unitOfWork,
            IAddBooksViewRepository addBooksViewRepository, ICatalogueRepository catalogueRepository, IRefBookRepository refBookRepository,
            IRefSubjectRepository refSubjectRepository, ICatalogueSpineLabelLogic catalogueSpineLabelLogic)
        {
            _catalogueSpineLabelRepository = catalogueSpineLabelRepository;
            _unitOfWork = unitOfWork;
            _addBooksViewRepository = addBooksViewRepository;
            _catalogueRepository = catalogueRepository;
            _refBookRepository = refBookRepository;
            _refSubjectRepository = refSubjectRepository;
            _catalogueSpineLabelLogic = catalogueSpineLabelLogic;
            _unitOfWork.AddRepository(_catalogueSpineLabelRepository);
            _unitOfWork.AddRepository(_addBooksViewRepository);
            _unitOfWork.AddRepository(_catalogueRepository);
            _unitOfWork.AddRepository(_refBookRepository);
            _unitOfWork.AddRepository(_refSubjectRepository);
            _catalogueSpineLabelLogic.AddRepositoriesToUnitOfWork(unitOfWork);
        }

        public int CountAllToPrint()
        {
            // Counts every spine-label row, with no fiction split. The string passed to GetAll is
            // the only thing that tells this call apart from the other GetAll calls.
            var labels = _catalogueSpineLabelRepository.GetAll($@"GetAll_{nameof(CatalogueSpineLabel)}");
            var count = labels.Count();
            return count;
        }

        public int CountAllNonFictionToPrint()
        {
            var count = _catalogueSpineLabelLogic.GetAllUnprintedNonFiction().Count();
            return count;
        }

        public int CountAllFictionToPrint()
        {
            var count = _catalogueSpineLabelLogic.GetAllUnprintedFiction().Count();
            return count;
        }

        /// <summary>
        /// Makes one AddBooksView lookup per label barcode and keeps the label order. Each result
        /// is added as returned.
        /// </summary>
        public IEnumerable<AddBooksView> GetAllToPrint()
        {
            var retVal = new List<AddBooksView>();
            var barcodes = _catalogueSpineLabelRepository.GetAll($@"GetAll_{nameof(CatalogueSpineLabel)}");
            foreach (var label in barcodes)
            {
                var addBooksView = _addBooksViewRepository.GetUsingBarcode(label.Barcode);
                retVal.Add(addBooksView);
            }

            return retVal;
        }

        /// <summary>
        /// All barcodes are stamped in a single transaction with the same local DateTime.Now
        /// reading taken per row, by fetching, changing and updating each catalogue.
        /// </summary>
        public void UpdateAllToPrinted(IEnumerable<string> barcodes)
        {
            _unitOfWork.DoTransaction(() =>
            {
                foreach (var barcode in barcodes)
                {
                    var catalogues = _catalogueRepository.Get(barcode);
                    catalogues.DatePrint = DateTime.Now;
                    _catalogueRepository.Update(catalogues);
                }
            });
        }

        public IEnumerable<AddBooksView> GetAllNonFictionToPrint()
        {
            var labels = _addBooksViewRepository.GetAll($@"GetAllNonFictionLabels_{nameof(AddBooksView)}");
            return labels;
        }

        public IEnumerable<AddBooksView> GetAllFictionToPrint()
        {
            var labels = _addBooksViewRepository.GetAll($@"GetAllFictionLabels_{nameof(AddBooksView)}");
            return labels;
        }

        /// <summary>
        /// Both events are raised only from inside the transactions below, so handlers run while
        /// the transaction is still open.
        /// </summary>
        public event EventHandler ReportProgressClearData;

        public event EventHandler ReportProgressGenerateLabels;

        /// <summary>
        /// recordCount is captured by the lambda, changed inside DoTransaction and returned
        /// afterwards. For three labels, progress is reported as 0, 1, 2 before each delete and 3
        /// at the end, and the method returns 3. PercentComplete carries this running count.
        /// </summary>
        public int ClearData(string allFictionNonFictionFlag)
        {
            var recordCount = 0;
            _unitOfWork.DoTransaction(() =>
            {
                // An unrecognised flag throws from GetLabelsByType inside the transaction, before
                // any delete.
                var existingLabels = GetLabelsByType(allFictionNonFictionFlag);
                foreach (var label in existingLabels)
                {
                    OnReportProgressChanged(new ReportProgressEventArgs { PercentComplete = recordCount });
                    _catalogueSpineLabelRepository.Delete(label);
                    recordCount++;
                }

                OnReportProgressChanged(new ReportProgressEventArgs { PercentComplete = recordCount });
            });
            return recordCount;
        }

        /// <summary>
        /// Works in the same order as ClearData: a progress value is reported before each insert
        /// and the final total once more after the loop, and one new label row is inserted for each
        /// book's barcode.
        /// </summary>
        public int GenerateLabels(string allFictionNonFictionFlag)
        {
            var recordCount = 0;
            _unitOfWork.DoTransaction(() =>
            {
                var bookList = GetBooksByType(allFictionNonFictionFlag);
                foreach (var book in bookList)
                {
                    OnReportProgressGenerateLabels(new ReportProgressEventArgs { PercentComplete = recordCount });
                    _catalogueSpineLabelRepository.Insert(new CatalogueSpineLabel { Barcode = book.Barcode });
                    recordCount++;
                }

                OnReportProgressGenerateLabels(new ReportProgressEventArgs { PercentComplete = recordCount });
            });
            return recordCount;
        }


        /// <summary>
        /// ?.Invoke skips the call when nothing is subscribed. This method raises
        /// ReportProgressClearData, not a general progress event.
        /// </summary>
        private void OnReportProgressChanged(ReportProgressEventArgs e)
        {
            ReportProgressClearData?.Invoke(this, e);
        }

        private void OnReportProgressGenerateLabels(ReportProgressEventArgs e)
        {
            ReportProgressGenerateLabels?.Invoke(this, e);
        }

        /// <summary>
        /// "A" returns every label row, while "X" and "F" return unprinted non-fiction or fiction
        /// labels from the logic object. Any other value, including null, throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private IEnumerable<CatalogueSpineLabel> GetLabelsByType(string LabelTypeAllFictionNonFiction)
        {
            switch (LabelTypeAllFictionNonFiction)
            {
                case "A":
                    var allBarcodes = _catalogueSpineLabelRepository.GetAll($@"GetAll_{nameof(CatalogueSpineLabel)}");
                    return allBarcodes;
                case "X":
                    var nonFictionBarcodes = _catalogueSpineLabelLogic.GetAllUnprintedNonFiction();
                    return nonFictionBarcodes;
                case "F":
                    var fictionBarcodes = _catalogueSpineLabelLogic.GetAllUnprintedFiction();
                    return fictionBarcodes;
                default: throw new ArgumentOutOfRangeException("Unrecognised flag for LabelTypeAllFictionNonFiction");
            }
        }

        /// <summary>
        /// Builds the GetAll key. "X" gives "GetAllLabels_GetAllNonFictionLabels" and "F" gives
        /// "GetAllLabels_GetAllFictionLabels". Any other flag, "A" included, leaves "GetAllLabels_"
        /// unchanged and does not throw.
        /// </summary>
        private IEnumerable<AddBooksView> GetBooksByType(string LabelTypeAllFictionNonFiction)
        {
            var repositoryMethod = $@"GetAllLabels_";
            switch (LabelTypeAllFictionNonFiction)
            {
                case "X":
                    repositoryMethod += $@"GetAllNonFictionLabels";

                    break;
                case "F":
                    repositoryMethod += $@"GetAllFictionLabels";

                    break;
            }

            var bookList = _addBooksViewRepository.GetAll(repositoryMethod);
            return bookList;
        }


        /// <summary>
        /// Passed to both progress events. Its one value holds the record count described above.
        /// </summary>
        public class ReportProgressEventArgs : EventArgs
        {
            public int PercentComplete { get; set; }
        }
    }
}
