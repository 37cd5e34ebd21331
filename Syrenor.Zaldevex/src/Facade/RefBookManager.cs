/*
 * Handles reference books and their catalogue copies: ISBN and barcode lookups, checks on whether
 * a code or name is still used, maintenance writes, and the in-memory add-if-missing helpers.
 * Writes go through _unitOfWork.DoTransaction. The constructor first enlists the repositories of
 * the book, spine-label, keyword and activity-history logic in that shared unit of work, so the
 * work done inside one DoTransaction call runs under its transaction. Many methods first call
 * CreateLoggingContext with their inputs so later log entries carry them. The AddIfRequired
 * methods only change the list the caller passes in and never touch a repository.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using Syrenor.Zaldevex.Common.Extensions;
using Syrenor.Zaldevex.Common.Helpers;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Interfaces.Facade;
using Syrenor.Zaldevex.Interfaces.Logic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Facade
{
    public class RefBookManager : BaseManager, IRefBookManager
    {
        private readonly IAuthorLookupRepository _authorLookupRepository;
        private readonly IRefBookRepository _refBookRespository;
        private readonly ICatalogueRepository _catalogueRepository;
        private readonly IBookLogic _bookLogic;
        private readonly IBdCatalogueStatusManager _bdCatalogueStatusManager;
        private readonly IAddBooksViewRepository _addBooksViewRepository;
        private readonly IActivityHistoryLogic _activityHistoryLogic;
        /// <summary>
        /// Shared by this manager and the logic objects whose repositories the constructor enlists,
        /// so it is the transaction scope for every write made through them here.
        /// </summary>
        private readonly IUnitOfWork _unitOfWork;
        private readonly ITransactionManager _transactionManager;
        private readonly IReviewManager _reviewManager;
        private readonly IReservationManager _reservationManager;
        private readonly IBdFilterWordRepository _bdFilterWordRepository;
        private readonly ICatalogueSpineLabelLogic _catalogueSpineLabelLogic;
        private readonly IConfigManager _configManager;
        private readonly IRefKeywordLogic _refKeywordLogic;
        private readonly IIllustratorLookupRepository _illustratorLookupRepository;

        public RefBookManager(IAuthorLookupRepository authorLookupRepository,
            IRefBookRepository refBookRepository,
            ICatalogueRepository catalogueRepository,
            IBookLogic bookLogic,
            IBdCatalogueStatusManager bdCatalogueStatusManager,
            IAddBooksViewRepository addBooksViewRepository,
            IActivityHistoryLogic activityHistoryLogic,
            IUnitOfWork unitOfWork,
            ITransactionManager transactionManager,
            IReviewManager reviewManager,
            IReservationManager reservationManager,
            IBdFilterWordRepository bdFilterWordRepository,
            ICatalogueSpineLabelLogic catalogueSpineLabelLogic,
            IConfigManager configManager,
            IRefKeywordLogic refKeywordLogic,
            IIllustratorLookupRepository illustratorLookupRespository)
        {
            _authorLookupRepository = authorLookupRepository;
            _refBookRespository = refBookRepository;
            _catalogueRepository = catalogueRepository;
            _bookLogic = bookLogic;
            _bdCatalogueStatusManager = bdCatalogueStatusManager;
            _addBooksViewRepository = addBooksViewRepository;
            _activityHistoryLogic = activityHistoryLogic;
            _unitOfWork = unitOfWork;
            _transactionManager = transactionManager;
            _reviewManager = reviewManager;
            _reservationManager = reservationManager;
            _bdFilterWordRepository = bdFilterWordRepository;
            _catalogueSpineLabelLogic = catalogueSpineLabelLogic;
            _configManager = configManager;
            _refKeywordLogic = refKeywordLogic;
            _illustratorLookupRepository = illustratorLookupRespository;

            // These four registrations must stay in the constructor so that later DoTransaction
            // calls cover the writes each logic object makes.
            _bookLogic.AddRepositoriesToUnitOfWork(unitOfWork);
            _catalogueSpineLabelLogic.AddRepositoriesToUnitOfWork(unitOfWork);
            _refKeywordLogic.AddRepositoriesToUnitOfWork(unitOfWork);
            _activityHistoryLogic.AddRepositoriesToUnitOfWork(unitOfWork);
        }

        public void InsertBook(RefBook book, Catalogue catalogue, IEnumerable<RefKeyword> keywords)
        {
            CreateLoggingContext(nameof(book), book);

            // Enlists the spine-label repositories in the unit of work again, just before the
            // transaction that inserts the book.
            _catalogueSpineLabelLogic.AddRepositoriesToUnitOfWork(_unitOfWork);

            _unitOfWork.DoTransaction(() =>
            {
                // A null keyword list becomes an empty sequence, so the book logic always receives
                // a non-null collection.
                _bookLogic.InsertOrUpdateBook(book, catalogue, keywords ?? Enumerable.Empty<RefKeyword>());
            });
        }

        public RefBook Get(string isbn)
        {
            CreateLoggingContext(nameof(isbn), isbn);
            // Looks the book up through the ISBN filter with the ISBN as a named parameter, and
            // returns whatever the repository returns, including when no book matches.
            var refBook = _refBookRespository.Get(FilterConstants.IsbnFilter, new DbParameter(ParameterNameConstants.Isbn, isbn));
            return refBook;
        }

        public IEnumerable<AuthorLookup> GetAuthors()
        {
            var authors = _authorLookupRepository.GetAuthors();
            return authors;
        }

        public IEnumerable<AuthorLookup> GetValidAuthors()
        {
            // Leaves out lookup entries whose Author equals FilterConstants.Illustrator. The Where
            // is deferred, so the filter runs again each time the caller enumerates the result.
            var authors = _authorLookupRepository.GetAuthors().Where(x => x.Author != FilterConstants.Illustrator);
            return authors;
        }

        public IEnumerable<IllustratorLookup> GetIllustrators()
        {
            var illustrators = _illustratorLookupRepository.GetIllustrators();
            return illustrators;
        }

        public int UnusedPublisherCount()
        {
            var count =  _refBookRespository.UnusedPublisherCount();
            return count;
        }

        public int UnusedSeriesCount()
        {
            var count = _refBookRespository.UnusedSeriesCount();
            return count;
        }

        /// <summary>
        /// Returns the count the repository reports for its removal of unused publishers;
        /// UnusedPublisherCount gives the same kind of figure without removing anything.
        /// </summary>
        public int UnusedPublisherRemove()
        {
            var count = _refBookRespository.UnusedPublisherRemove();
            return count;
        }

        public int UnusedSeriesRemove()
        {
            var count = _refBookRespository.UnusedSeriesRemove();
            return count;
        }

        public bool HasAnActiveBook(string isbn)
        {
            CreateLoggingContext(nameof(isbn), isbn);

            // A copy counts as active when its current status is one of the codes marked searchable in
            // the status list.
            var activeStatusCodes = _bdCatalogueStatusManager.GetAll().Where(x => x.SearchInd).Select(x => x.CatStsCode);

            // Only searchable copies for the ISBN are checked, and then only those whose status
            // code is among the searchable codes. Example: copies with status codes A and W, where
            // only A is marked searchable, make the method return true.
            var catalogueDataForIsbn = _catalogueRepository.GetAllSearchableForIsbn(isbn);
            var exists =  catalogueDataForIsbn.Any(x => activeStatusCodes.Contains(x.CatStsCode));
            return exists;
        }

        public void MaintainRefBook(RefBook book)
        {
            CreateLoggingContext(nameof(book), book);

            // Keywords are generated from the book and the filter words before the transaction
            // opens. Only the writes of the book and its keywords run inside it.
            var filterWords = _bdFilterWordRepository.GetAll()
                .Select(x => x.Word);
            var keywords = _refKeywordLogic.GenerateKeywordsForBook(book, filterWords);

            _unitOfWork.DoTransaction(() =>
            {
                _bookLogic.MaintainRefBook(book);
                // ToList runs inside the transaction, so any deferred work in the generated
                // keyword sequence happens there. Keyword writes come after the book update.
                _refKeywordLogic.AddOrUpdateKeywords(book.Isbn, keywords.ToList());
            });
        }

        public void MaintainCatalogues(string isbn, IEnumerable<CatalogueView> catalogues)
        {
            // Materialized once so that the logging context and the book logic see the same items
            // and the caller's sequence is enumerated only once.
            var cats = catalogues.ToList();

            CreateLoggingContext(new Dictionary<string, object>{
                { nameof(isbn), isbn },
                { nameof(catalogues), cats } });

            // All catalogue changes for the ISBN go through the book logic in one transaction.
            _unitOfWork.DoTransaction(() =>
            {
                _bookLogic.MaintainCatalogue(isbn, cats);
                
            });
        }

        public void MaintainKeywords(string isbn, IEnumerable<RefKeyword> refKeywords)
        {
            CreateLoggingContext(new Dictionary<string, object>{
                { nameof(isbn), isbn },
                { nameof(refKeywords), refKeywords } });

            // Like the other Maintain methods, this passes the ISBN and the collection unchanged
            // to the book logic inside one transaction.
            _unitOfWork.DoTransaction(() =>
            {
                _bookLogic.MaintainKeywords(isbn, refKeywords);
            });
        }

        public void MaintainReviews(string isbn, IEnumerable<Review> reviews, bool approvedOnly)
        {
            CreateLoggingContext(new Dictionary<string, object>{
                { nameof(isbn), isbn },
                { nameof(reviews), reviews },
                { nameof(approvedOnly), approvedOnly } });

            _unitOfWork.DoTransaction(() =>
            {
                // The approvedOnly flag is passed through to the book logic unchanged.
                _bookLogic.MaintainReviews(isbn, reviews, approvedOnly);
                
            });
        }

        public void MaintainReservations(string isbn, IEnumerable<Reservation> reservations)
        {
            CreateLoggingContext(new Dictionary<string, object>{
                { nameof(isbn), isbn },
                { nameof(reservations), reservations } });

            _unitOfWork.DoTransaction(() =>
            {
                _bookLogic.MaintainReservations(isbn, reservations);
                
            });
        }

        public void MaintainTags(string isbn, IEnumerable<CatalogueTagView> catalogueTagViews)
        {
            CreateLoggingContext(new Dictionary<string, object>{
                { nameof(isbn), isbn },
                { nameof(catalogueTagViews), catalogueTagViews } });
            _unitOfWork.DoTransaction(() =>
            {
                _bookLogic.MaintainTags(isbn, catalogueTagViews);
            });
        }

        public IEnumerable<AddBooksView> GetLastThirtyAddBooksView()
        {
            var addBooksView = _addBooksViewRepository.GetLastThirtyAddBooksView();
            return addBooksView;
        }

        public IEnumerable<AddBooksView> GetAll()
        {
            // Passes an empty string as the repository's GetAll argument and returns its result as
            // is.
            var addBooksViews = _addBooksViewRepository.GetAll(string.Empty);
            return addBooksViews;
        }

        public AddBooksView GetUsingBarcode(string barcode)
        {
            CreateLoggingContext(nameof(barcode), barcode);
            var addBooksView = _addBooksViewRepository.GetUsingBarcode(barcode);
            return addBooksView;
        }

        public void MoveItems(List<AddBooksView> books, string libraryCode, string locnCode)
        {
            CreateLoggingContext(new Dictionary<string, object>{{ nameof(books), books },
            { nameof(libraryCode), libraryCode },
            { nameof(locnCode), locnCode } });

            // Every move and its history entry share one transaction. DateTime.Now and the user
            // name are read again for each call, so times can differ slightly between the move and
            // its history record.
            _unitOfWork.DoTransaction(() =>
            {
                foreach (var abv in books)
                {
                    _catalogueRepository.MoveBook(abv.Barcode, libraryCode, locnCode, DateTime.Now, UserHelper.GetUserName());
                    // The history text is built from the target codes. For example, library "MAIN"
                    // and location "A1" give "Moved to: MAIN - A1".
                    _activityHistoryLogic.AddActivityHistory(DateTime.Now, "Moved to: " + libraryCode + " - " + locnCode, FilterConstants.Library, FilterConstants.CatalogueItem, abv.Barcode, false, UserHelper.GetUserName());
                }
            });
        }

        public void WithdrawItems(List<AddBooksView> books)
        {
            CreateLoggingContext(nameof(books), books);

            // Each item gets its status set to the withdrawn status, may lose an unprinted spine
            // label, and gets a history entry. All of this runs in one transaction.
            _unitOfWork.DoTransaction(() =>
            {
                foreach (var abv in books)
                {
                    _catalogueRepository.UpdateStatus(abv.Barcode, FilterConstants.WithdrawnStatus, DateTime.Now, UserHelper.GetUserName());
                    // The setting is read again on each pass through the loop, so it is checked
                    // once per withdrawn item.
                    var useSpineLabels = _configManager.UseSpineLabels();

                    if (useSpineLabels)
                    {
                        _catalogueSpineLabelLogic.RemoveUnprintedIfExists(abv.Barcode);
                    }

                    _activityHistoryLogic.AddActivityHistory(DateTime.Now, FilterConstants.Withdrawn, FilterConstants.Library, FilterConstants.CatalogueItem, abv.Barcode, false, UserHelper.GetUserName());
                }
            });
        }
         
        public IEnumerable<AddBooksView> GetAllForIsbn(string isbn)
        {
            CreateLoggingContext(nameof(isbn), isbn);
            var addBooksView = _addBooksViewRepository.GetAllForIsbn(isbn);
            return addBooksView;
        }

        public string GetLastIsbnAdded(string userName)
        {
            CreateLoggingContext(nameof(userName), userName);
            var refBook = _refBookRespository.GetLastAdded(userName);
            // Returns an empty string, not null, when the repository finds no book last added by
            // this user.
            var isbn = refBook == null ? string.Empty : refBook.Isbn;
            return isbn;
        }

        public string IsbnAutoGen()
        {
            var isbn = _refBookRespository.IsbnAutoGen();
            return isbn;
        }

        public bool BooksByFormatCodeExist(string mediaCode, string formatCode)
        {
            CreateLoggingContext(new Dictionary<string, object>{{"mediaCode", mediaCode},
                {"formatCode", formatCode}});

            var exists = _refBookRespository.MediaAndFormatCodesUsed(mediaCode, formatCode);
            return exists;
        }

        public bool BooksByMediaCodeExist(string mediaCode)
        {
            CreateLoggingContext(nameof(mediaCode), mediaCode);

            var exists = _refBookRespository.MediaCodesUsed(mediaCode);
            return exists;
        }

        public bool BooksBySchemeCodeExist(string schemeCode)
        {
            CreateLoggingContext(nameof(schemeCode), schemeCode);

            var exists = _refBookRespository.SchemeCodesUsed(schemeCode);
            return exists;
        }

        public bool BooksBySubjectExist(string classCode, string subjectDescription)
        {
            CreateLoggingContext(new Dictionary<string, object> {
                {"classCode", classCode },
                {"subjectDescription", subjectDescription } });

            var exists = _refBookRespository.SubjectUsed(classCode, subjectDescription);
            return exists;
        }

        public bool BooksBySeriesExist(string description)
        {
            CreateLoggingContext(nameof(description), description);

            var exists = _refBookRespository.SeriesUsed(description);
            return exists;
        }

        public bool BooksByPublisherExist(string name)
        {
            CreateLoggingContext(nameof(name), name);

            var exists = _refBookRespository.PublisherUsed(name);
            return exists;
        }

        public bool BooksByReadingLevelExist(string levelNo)
        {
            CreateLoggingContext(nameof(levelNo), levelNo);

            var exists = _refBookRespository.ReadingLevelUsed(levelNo);
            return exists;
        }

		/// <summary>
		/// Builds a comma-separated list of what still refers to the ISBN. For example,
		/// transactions and reservations but no reviews give Transactions + ", " + Reservations +
		/// Lock. Returns true only when nothing was found and the message stays empty.
		/// </summary>
		public bool CanDelete(string isbn, out string message)
        {
            CreateLoggingContext(nameof(isbn), isbn);

            // Starts empty so that each check adds a separator only after an earlier entry.
            message = string.Empty;

            var transExist = _transactionManager.GetAllTransViewForIsbn(isbn).Any();
            if (transExist)
            {
                if (!string.IsNullOrEmpty(message))
                    message += ", ";

                message += FilterConstants.Transactions;
            }

            var reviewsExist = _reviewManager.GetAllForIsbn(isbn).Any();
            if (reviewsExist)
            {
                if (!string.IsNullOrEmpty(message))
                    message += ", ";

                message += FilterConstants.Reviews;
            }

            var reservationExists = _reservationManager.GetAllForIsbn(isbn).Any();
            if (reservationExists)
            {
                if (!string.IsNullOrEmpty(message))
                    message += ", ";

                message += FilterConstants.Reservations;
            }

            // The Lock suffix is added once, and only when at least one blocking kind was found.
            if (!string.IsNullOrEmpty(message))
            {
                message += FilterConstants.Lock;
            }

            var result = string.IsNullOrEmpty(message);
            return result;
        }

        public void DeleteBook(string isbn)
        {
            CreateLoggingContext(nameof(isbn), isbn);
            // Deletes through the repository without calling CanDelete and without a unit-of-work
            // transaction; callers decide whether to check first.
            _refBookRespository.DeleteBook(isbn);
        }

        public bool PublisherAddIfRequired(string publisherName, IList<RefPublisher> allPublishers)
        {
            // Returns false for a null or empty name, and for a name already in the list when
            // compared case-insensitively with invariant culture. Otherwise it adds a new
            // publisher holding only the name to the caller's list and returns true.
            if (!string.IsNullOrEmpty(publisherName) & !allPublishers.Any(x=> x.Name.Equals(publisherName, StringComparison.InvariantCultureIgnoreCase)))
            {
                RefPublisher pub = new RefPublisher();
                pub.Name = publisherName;
                allPublishers.Add(pub);
                return true;
            }

            return false;
        }

        public bool SeriesAddIfRequired(string seriesDescription, IList<RefSeries> allSeries)
        {
            // Same rule as for publishers: skip empty descriptions and case-insensitive
            // duplicates, otherwise add the description to the caller's list.
            if (!string.IsNullOrEmpty(seriesDescription) & !allSeries.Any(x => x.Description.Equals(seriesDescription, StringComparison.InvariantCultureIgnoreCase)))
            {
                RefSeries series = new RefSeries();
                series.Description = seriesDescription;
                allSeries.Add(series);
                return true;
            }

            return false;
        }

        public bool SubjectAddIfRequired(string classCode, string subjectDescription, IList<RefSubject> allSubjects)
        {
            // A subject matches only when both the class code and the description are equal,
            // ignoring case. Unlike publishers and series, there is no empty check, so a null or
            // empty pair is added if the list does not already hold one.
            if (!allSubjects.Any(x => string.Equals(x.ClassCode, classCode, StringComparison.InvariantCultureIgnoreCase) & 
                                      string.Equals(x.SubjectDescription, subjectDescription, StringComparison.InvariantCultureIgnoreCase)))
            {
                RefSubject refSubject = new RefSubject();
                refSubject.ClassCode = classCode;
                refSubject.SubjectDescription = subjectDescription;
                allSubjects.Add(refSubject);
                return true;
            }

            return false;
        }

        public bool AuthorAddIfRequired(string author, IList<AuthorLookup> allAuthors)
        {
            // The author is added whenever no entry matches it case-insensitively, including when
            // the value is null or empty.
            if (!allAuthors.Any(x => string.Equals(x.Author, author, StringComparison.InvariantCultureIgnoreCase)))
            {
                allAuthors.Add(new AuthorLookup{Author = author});
                return true;
            }

            return false;
        }

        public bool IllustratorAddIfRequired(string illustrator, BindingList<IllustratorLookup> allIllustrators)
        {
            if (!allIllustrators.Any(x => string.Equals(x.Illustrator, illustrator, StringComparison.InvariantCultureIgnoreCase)))
            {
                // Adding to a BindingList raises its ListChanged event, so any control bound to
                // the list shows the new illustrator at once.
                allIllustrators.Add(new IllustratorLookup { Illustrator = illustrator });
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true when a message was produced, which happens when at least one searchable
        /// copy is not on loan. The message says whether the available copies are at the
        /// CsssLocnCode location.
        /// </summary>
        public bool HasABookInTheLibrary(string isbn, out string message)
        {
            CreateLoggingContext(nameof(isbn), isbn);

            message = string.Empty;


            var catalogueDataForIsbn = _catalogueRepository.GetAllSearchableForIsbn(isbn);
            var availableBarcodes = new List<string>();
            var availableCsssBarcodes = new List<string>();

            foreach (var catalogue in catalogueDataForIsbn)
            {
                // Copies the transaction manager reports as out are skipped and appear in neither
                // list.
                if (_transactionManager.IsOut(catalogue.Barcode)) continue;
                availableBarcodes.Add(catalogue.Barcode);
                // The second list is a subset of the first: copies that are available and at the
                // CsssLocnCode location.
                if (catalogue.LocnCode == FilterConstants.CsssLocnCode)
                {
                    availableCsssBarcodes.Add(catalogue.Barcode);
                }
            }

            if (!availableBarcodes.Any())
            {
                message = string.Empty;
            }
            else if (availableBarcodes.Count == 1 && availableBarcodes.Count == availableCsssBarcodes.Count)
            {
                message = FilterConstants.ItIsAvailableNow + string.Join(", ", availableCsssBarcodes);
            }
            else if (availableBarcodes.Count == availableCsssBarcodes.Count)
            {
                message = FilterConstants.TheyAreAvailableNow + string.Join(", ", availableCsssBarcodes);
            }
            else if (availableBarcodes.Any() && availableCsssBarcodes.Any())
            {
                message = FilterConstants.SomeAreAvailableNow + string.Join(", ", availableBarcodes);
            }
            else if (availableBarcodes.Any())
            {
                message = FilterConstants.ItIsAvailableLibraryOnly + string.Join(", ", availableBarcodes);
            }

            var result = !string.IsNullOrEmpty(message);
            return result;
        }

	}
}
