/*
 * Tracks books placed in quarantine by barcode. Listings read the quarantine view with the latest
 * QuarantineUntilDate first, and can split open records by whether their end date has passed.
 * Writes go through the quarantine logic inside a DoTransaction call; the constructor enrols that
 * logic's repositories with the unit of work so those writes run in it. ValidateBarcodeForAdd is a
 * pre-check for PutIntoQuarantine and returns an empty string when the barcode may be added.
 */
namespace Syrenor.Zaldevex.Facade
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Common.Helpers;
    using Interfaces.Data;
    using Interfaces.Facade;
    using Interfaces.Logic;
    using Model;

    public class QuarantineManager : IQuarantineManager
    {
        private readonly IBookQuarantineViewModelRepository _bookQuarantineViewModelRepository;
        private readonly IUnitOfWork _unitOfWork;
        private readonly IQuarantineLogic _quarantineLogic;
        private readonly ICatalogueRepository _catalogueRepository;
        private readonly IBdCatalogueStatusRepository _bdCatalogueStatusRepository;
        private readonly IRefBookRepository _refBookRepository;

        public QuarantineManager(IBookQuarantineViewModelRepository bookQuarantineViewModelRepository,
            IUnitOfWork unitOfWork, IQuarantineLogic quarantineLogic,
            ICatalogueRepository catalogueRepository, IBdCatalogueStatusRepository bdCatalogueStatusRepository,
            IRefBookRepository refBookRepository)
        {
            _bookQuarantineViewModelRepository = bookQuarantineViewModelRepository;
            _unitOfWork = unitOfWork;
            _quarantineLogic = quarantineLogic;
            _catalogueRepository = catalogueRepository;
            _bdCatalogueStatusRepository = bdCatalogueStatusRepository;
            _refBookRepository = refBookRepository;

            quarantineLogic.AddRepositoriesToUnitOfWork(unitOfWork);
        }

        public IEnumerable<BookQuarantineViewModel> GetAll()
        {
            var result =
                _bookQuarantineViewModelRepository.GetAll().OrderByDescending(x => x.QuarantineUntilDate);

            return result;
        }

        public IEnumerable<BookQuarantineViewModel> GetAllStillInQuarantine()
        {
            // An unremoved record whose end date is at or after the current moment counts as still
            // in quarantine. The next method takes the same records with an end date strictly
            // earlier, so the two lists never overlap.
            var result = _bookQuarantineViewModelRepository.GetAll("QuarantineUntilDate >= @today AND DateRemovedFromQuarantine IS NULL",
                new DbParameter("today", DateTime.Now)).OrderByDescending(x => x.QuarantineUntilDate);
            
            return result;
        }

        public IEnumerable<BookQuarantineViewModel> GetAllInQuarantineCanBeRemoved()
        {
            var result = _bookQuarantineViewModelRepository.GetAll("QuarantineUntilDate < @today AND DateRemovedFromQuarantine IS NULL",
                new DbParameter("today", DateTime.Now)).OrderByDescending(x => x.QuarantineUntilDate);
            
            return result;
        }

        public void UnQuarantineAll(IEnumerable<BookQuarantine> bookQuarantines)
        {
            // One timestamp and one user name are taken before the loop, so every item removed in
            // this call records the same values.
            var now = DateTime.Now;
            var userName = UserHelper.GetUserName();
            _unitOfWork.DoTransaction(() =>
            {
                foreach (var item in bookQuarantines)
                {
                    // Only Barcode is read from each item.
                    _quarantineLogic.RemoveFromQuarantine(item.Barcode, now, userName);
                }
            });
        }

        public long PutIntoQuarantine(string barcode, DateTime dateRecorded, string recordedBy, string notes = "")
        {
            // Set inside the callback and returned afterwards, so the caller gets the key the
            // logic produced.
            long newId = 0;
            _unitOfWork.DoTransaction(() =>
            {
                newId = _quarantineLogic.PutIntoQuarantine(barcode, dateRecorded, recordedBy, notes);
            });

            return newId;
        }

        public string ValidateBarcodeForAdd(string barcode, out string title, out string author)
        {
            title = string.Empty;
            author = string.Empty;
            var message = string.Empty;

            // Checks run in order, and the first failure returns its message: unknown barcode,
            // then a status that is not searchable or is marked deleted, then an open quarantine.
            var catalogue = _catalogueRepository.Get("a.barcode = @barcode",
                new DbParameter("barcode", barcode));
            if (catalogue == null)
            {
                message = "Barcode does not exist";
                return message;
            }
            
            var status = _bdCatalogueStatusRepository.Get(catalogue.CatStsCode);
            if (!status.SearchInd || status.DeletedInd)
            {
                message = "Barcode has status which is not able to be quarantined";
                return message;
            }

            var alreadyInQuarantine = _quarantineLogic.GetCurrentQuarantineForBarcode(barcode);
            if (alreadyInQuarantine != null)
            {
                // The date is formatted as a two-digit day, an abbreviated month name and a
                // four-digit year.
                message = $"Barcode is already in quarantine until {alreadyInQuarantine.QuarantineUntilDate:dd-MMM-yyyy}";
                return message;
            }

            // Title and author come from the reference book found by the catalogue entry's ISBN.
            // They are filled only once every check has passed.
            var book = _refBookRepository.Get("Isbn = @isbn",
                new DbParameter("isbn", catalogue.Isbn));

            title = book.Title;
            author = book.Author;
            return message;
        }
    }
}
