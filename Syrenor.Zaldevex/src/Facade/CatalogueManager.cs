/*
 * Serves catalogue lookups and checks to callers. Most methods log their arguments through
 * CreateLoggingContext from BaseManager, pass the call to one repository or logic object, and
 * return its result unchanged. BookQuery is the only method that combines sources: it finds a copy
 * by barcode, then adds its reference book, library, location, status, reservation count, copy
 * count and latest borrowing transaction into one view model. CanDelete and Delete are separate
 * calls, and Delete makes no check of its own. The class holds no state beyond the injected
 * dependencies.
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
    public class CatalogueManager : BaseManager, ICatalogueManager
    {
        private readonly IInactiveItemsLogic _inactiveItemsLogic;
        private readonly ICatalogueRepository _catalogueRepository;
        private readonly ICatalogueViewRepository _catalogueViewRepository;
        private readonly IRefBookRepository _refBookRepository;
        private readonly IBdLibraryRepository _bdLibraryRepository;
        private readonly ILibraryLocationRepository _libraryLocationRepository;
        private readonly IBdCatalogueStatusRepository _bdCatalogueStatusRepository;
        private readonly IReservationRepository _reservationRepository;
        /// <summary>
        /// This is another manager, not a repository, and supplies the borrowing-transaction data
        /// used by BookQuery and CanDelete.
        /// </summary>
        private readonly ITransactionManager _transactionManager;
        private readonly IBdClassRepository _bdClassRepository;

        /// <summary>
        /// Only stores the dependencies. Unlike the other managers here, it enlists nothing in a
        /// unit of work, because no method writes through a transaction.
        /// </summary>
        public CatalogueManager(IInactiveItemsLogic inactiveItemsLogic, ICatalogueRepository catalogueRepository, ICatalogueViewRepository catalogueViewRepository, IRefBookRepository refBookRepository, IBdLibraryRepository bdLibraryRepository, ILibraryLocationRepository libraryLocationRepository, 
            IBdCatalogueStatusRepository bdCatalogueStatusRepository, IReservationRepository reservationRepository, ITransactionManager transactionManager, IBdClassRepository bdClassRepository)
        {
            _catalogueViewRepository = catalogueViewRepository;
            _refBookRepository = refBookRepository;
            _bdLibraryRepository = bdLibraryRepository;
            _libraryLocationRepository = libraryLocationRepository;
            _bdCatalogueStatusRepository = bdCatalogueStatusRepository;
            _reservationRepository = reservationRepository;
            _transactionManager = transactionManager;
            _bdClassRepository = bdClassRepository;
            _inactiveItemsLogic = inactiveItemsLogic;
            _catalogueRepository = catalogueRepository;
        }

        public int CountActiveBooks()
        {
           var count =_catalogueRepository.CountActiveBooks();
           return count;
        }

        /// <summary>
        /// Same count as the overload above, narrowed by the given isbn, which is logged first.
        /// </summary>
        public int CountActiveBooks(string isbn)
        {
            CreateLoggingContext(nameof(isbn), isbn);
            var count = _catalogueRepository.CountActiveBooks(isbn);
            return count;
        }

        /// <summary>
        /// The work is done by the inactive-items logic rather than a repository, and the local
        /// holds the item sequence itself, not a number.
        /// </summary>
        public IEnumerable<CatalogueView> GetItemsToMakeActive()
        {
            var count = _inactiveItemsLogic.GetItemsToMakeActive();
            return count;
        }

        public IEnumerable<CatalogueView> GetAllActiveForIsbn(string isbn)
        {
            CreateLoggingContext(nameof(isbn), isbn);
            var catalogues = _catalogueViewRepository.GetAllActiveForIsbn(isbn);
            return catalogues;
        }

        /// <summary>
        /// Returns the Catalogue entity, whereas GetCatalogueViewUsingBarcode below returns the
        /// CatalogueView for the same barcode.
        /// </summary>
        public Catalogue GetUsingBarcode(string barcode)
        {
            CreateLoggingContext(nameof(barcode),barcode);
            // The parameter name comes from nameof, so the parameter is sent as "barcode". Renaming
            // the method parameter would rename the database parameter too.
            var catalogue = _catalogueRepository.Get("a.barcode = @barcode", new DbParameter($@"{nameof(barcode)}",barcode));
            return catalogue;
        }

        public CatalogueView GetCatalogueViewUsingBarcode(string barcode)
        {
            CreateLoggingContext(nameof(barcode), barcode);
            var catalogueView = _catalogueViewRepository.GetForBarcode(barcode);
            return catalogueView;
        }

        public IEnumerable<CatalogueView> GetAll()
        {
            var catalogues = _catalogueViewRepository.GetAll();
            return catalogues;
        }

        public IEnumerable<CatalogueView> GetAllActive()
        {
            var catalogues = _catalogueViewRepository.GetAllActive();
            return catalogues;
        }

        /// <summary>
        /// Returns the repository's string as is, and nothing here parses or increments it.
        /// </summary>
        public string GetMaxBarcode()
        {
            var maxBarcode = _catalogueRepository.GetMaxBarcode();
            return maxBarcode;
        }

        public IEnumerable<CatalogueView> GetAllCatalogueViewForIsbn(string isbn)
        {
            CreateLoggingContext(nameof(isbn), isbn);
            var catalogues = _catalogueViewRepository.GetAllForIsbn(isbn);
            return catalogues;
        }

        /// <summary>
        /// The status, library and location checks each return the repository's in-use flag for the
        /// given code. BooksByLocation passes the library and location codes as a pair and logs
        /// both in one context dictionary.
        /// </summary>
        public bool BooksByCatStsCodeExist(string catStsCode)
        {
            CreateLoggingContext(nameof(catStsCode), catStsCode);
            var used = _catalogueRepository.CatStsCodeUsed(catStsCode);
            return used;
        }

        public bool BooksByLibraryCodeExist(string libraryCode)
        {
            CreateLoggingContext(nameof(libraryCode), libraryCode);
            var used = _catalogueRepository.LibraryCodeUsed(libraryCode);
            return used;
        }

        public bool BooksByLocation(string libraryCode, string locnCode)
        {
            CreateLoggingContext(new Dictionary<string, object>
            {
                { nameof(libraryCode), libraryCode },
                { nameof(locnCode), locnCode }
            });
            var used = _catalogueRepository.LibraryLocationUsed(libraryCode, locnCode);
            return used;
        }

        public BookQueryViewModel BookQuery(string barcode)
        {
            CreateLoggingContext(new Dictionary<string, object>
            {
                { nameof(barcode), barcode }
            });
            // Uses the same filter and parameter as GetUsingBarcode. When no copy matches, null is
            // returned at once and none of the other lookups run.
            var catalogue = _catalogueRepository.Get("a.barcode = @barcode",new DbParameter($@"{nameof(barcode)}",barcode));
            if (catalogue == null) return null;
            // The parameter name comes from nameof(RefBook.Isbn), so it is sent as "Isbn".
            var refBook = _refBookRepository.Get(FilterConstants.IsbnFilter,new DbParameter($@"{nameof(RefBook.Isbn)}",catalogue.Isbn));
            // Library, location and status come from the copy's own codes, and the location lookup
            // needs both the library code and the location code.
            var bdLibrary = _bdLibraryRepository.Get(catalogue.LibraryCode);
            var libraryLocation = _libraryLocationRepository.Get(catalogue.LibraryCode, catalogue.LocnCode);
            var bdCatalogueStatus = _bdCatalogueStatusRepository.Get(catalogue.CatStsCode);
            // Reservations are fetched by ISBN, not by barcode, so ReservationCount covers all
            // copies of the title.
            var reservations = _reservationRepository.GetAllForIsbn(catalogue.Isbn);
            var transaction = _transactionManager.GetLatestTransactionForBarcode(catalogue.Barcode);
            var catalogues = _catalogueRepository.GetAllSearchableForIsbn(catalogue.Isbn);

            // BookCount and ReservationCount are the counts of the two fetched sequences cast to
            // short. Title, author and the three descriptions are read straight from the lookups.
            var returnData = new BookQueryViewModel
            {
                Barcode = catalogue.Barcode,
                Isbn = catalogue.Isbn,
                Title = refBook.Title,
                Author = refBook.Author,
                BookCount = (short)catalogues.Count(),
                LibraryCode = catalogue.LibraryCode,
                LibraryDescription = bdLibrary.Description,
                LocnCode = catalogue.LocnCode,
                LocnDescription = libraryLocation.Description,
                ReservationCount = (short)reservations.Count(),
                CatStsCode = catalogue.CatStsCode,
                CatStsDescription = bdCatalogueStatus.Description,
            };
            // Borrower fields are set only when a latest transaction exists. Otherwise they keep
            // their defaults.
            if (transaction != null)
            {
                var bdClass = _bdClassRepository.Get("ClsCode = @ClsCode", new DbParameter($@"{nameof(transaction.ClsCode)}", transaction.ClsCode));
                returnData.PersonId = transaction.PersonId;
                returnData.BorrowerName = transaction.BorrowerName;
                returnData.BorrowerClsCode = transaction.ClsCode;
                returnData.BorrowerClsDescription = bdClass?.Description;
                returnData.DueBackDate = transaction.DueDate;
            }
            return returnData;
        }

        /// <summary>
        /// Returns true exactly when the barcode has no transactions. For example, with one
        /// transaction the message becomes the transaction text followed by a newline, and the
        /// result is false.
        /// </summary>
        public bool CanDelete(string barcode, out string message)
        {
            CreateLoggingContext(nameof(barcode), barcode);
            message = string.Empty;
            var transactionsExist = _transactionManager.GetAllTransViewForBarcode(barcode).Any();
            if (transactionsExist)
            {
                if (!string.IsNullOrEmpty(message)) message += Environment.NewLine;
                message += $@"There are transactions associated with this barcode";
            }

            if (!string.IsNullOrEmpty(message)) message += Environment.NewLine;
            return string.IsNullOrEmpty(message);
        }

        /// <summary>
        /// Deletes directly through the repository, with no in-use check, transaction or history
        /// entry here.
        /// </summary>
        public void Delete(string barcode)
        {
            CreateLoggingContext(nameof(barcode), barcode);
            _catalogueRepository.Delete(barcode);
        }
    }
}
