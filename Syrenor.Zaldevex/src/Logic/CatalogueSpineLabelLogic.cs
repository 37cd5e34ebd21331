using Syrenor.Zaldevex.Common.Helpers;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Interfaces.Logic;
using Syrenor.Zaldevex.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Syrenor.Zaldevex.Logic
{
    /// <summary>
    /// Keeps the queue of spine labels still to be printed: a label is unprinted while its
    /// DatePrinted is null, and holds the class code and author its copy is to be labelled with.
    /// </summary>
    public class CatalogueSpineLabelLogic : ICatalogueSpineLabelLogic
    {
        private const string UnprintedSql = "date_printed is null";
        private const string UnprintedForBarcodeSql = "barcode = @barcode and date_printed is null";

        private readonly ICatalogueSpineLabelRepository _catalogueSpineLabelRepository;
        private readonly ICatalogueRepository _catalogueRepository;
        private readonly IRefSubjectRepository _refSubjectRepository;

        public CatalogueSpineLabelLogic(ICatalogueSpineLabelRepository catalogueSpineLabelRepository, ICatalogueRepository catalogueRepository,
            IRefSubjectRepository refSubjectRepository)
        {
            _catalogueSpineLabelRepository = catalogueSpineLabelRepository;
            _catalogueRepository = catalogueRepository;
            _refSubjectRepository = refSubjectRepository;
        }

        public void AddRepositoriesToUnitOfWork(IUnitOfWork unitOfWork)
        {
            unitOfWork.AddRepository(_catalogueSpineLabelRepository);
            unitOfWork.AddRepository(_catalogueRepository);
            unitOfWork.AddRepository(_refSubjectRepository);
        }

        /// <summary>
        /// The copy's unprinted label takes the class code and author; without one a label is
        /// queued. A missing class code or author is stored empty, as the label table keeps it.
        /// </summary>
        public void InsertOrUpdateUnprinted(string barcode, string classCode, string author)
        {
            var label = _catalogueSpineLabelRepository.Get(UnprintedForBarcodeSql, new DbParameter("@barcode", barcode));
            var isNew = label == null;

            label = label ?? new CatalogueSpineLabel { Barcode = barcode };
            label.ClassCodeOriginal = classCode ?? string.Empty;
            label.AuthorOriginal = author ?? string.Empty;
            label.LastUpdated = DateTime.Now;
            label.UpdatedBy = UserHelper.GetUserName();

            if (isNew)
            {
                _catalogueSpineLabelRepository.Insert(label);
            }
            else
            {
                _catalogueSpineLabelRepository.Update(label);
            }
        }

        /// <summary>
        /// True when an unprinted label of one of the book's copies shows another class code or
        /// author than the book now has.
        /// </summary>
        public bool NeedToUpdateUnprinted(RefBook book)
        {
            var labels = _catalogueSpineLabelRepository.GetAll(UnprintedSql + " and barcode in (select barcode from catalogue where isbn = @isbn)",
                new DbParameter("@isbn", book.Isbn));

            var result = labels.Any(x => x.ClassCodeOriginal != (book.ClassCode ?? string.Empty) || x.AuthorOriginal != (book.Author ?? string.Empty));
            return result;
        }

        /// <summary>
        /// Every copy of the ISBN gets its unprinted label queued or updated.
        /// </summary>
        public void InsertOrUpdateUnprintedForIsbn(string isbn, string classCode, string author)
        {
            var barcodes = _catalogueRepository.GetAll("a.isbn = @isbn", new DbParameter("@isbn", isbn)).Select(x => x.Barcode).Distinct();

            foreach (var barcode in barcodes.ToList())
            {
                InsertOrUpdateUnprinted(barcode, classCode, author);
            }
        }

        /// <summary>
        /// Printed labels of the copy stay.
        /// </summary>
        public void RemoveUnprintedIfExists(string barcode)
        {
            var labels = _catalogueSpineLabelRepository.GetAll(UnprintedForBarcodeSql, new DbParameter("@barcode", barcode)).ToList();

            foreach (var label in labels)
            {
                _catalogueSpineLabelRepository.Delete(label.CatSpineLabelId);
            }
        }

        /// <summary>
        /// Guess: a label is fiction when a fiction subject has its class code; every other
        /// unprinted label is non-fiction, so the two lists together hold the whole queue.
        /// </summary>
        public IEnumerable<CatalogueSpineLabel> GetAllUnprintedFiction()
        {
            var fictionClassCodes = GetFictionClassCodes();
            var result = _catalogueSpineLabelRepository.GetAll(UnprintedSql).Where(x => fictionClassCodes.Contains(x.ClassCodeOriginal)).ToList();
            return result;
        }

        public IEnumerable<CatalogueSpineLabel> GetAllUnprintedNonFiction()
        {
            var fictionClassCodes = GetFictionClassCodes();
            var result = _catalogueSpineLabelRepository.GetAll(UnprintedSql).Where(x => !fictionClassCodes.Contains(x.ClassCodeOriginal)).ToList();
            return result;
        }

        /// <summary>
        /// Compared without case, as the database compares codes.
        /// </summary>
        private HashSet<string> GetFictionClassCodes()
        {
            var result = new HashSet<string>(_refSubjectRepository.GetAll().Where(x => x.FictionInd).Select(x => x.ClassCode), StringComparer.OrdinalIgnoreCase);
            return result;
        }
    }
}
