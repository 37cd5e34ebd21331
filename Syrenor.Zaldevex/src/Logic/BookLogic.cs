/*
 * Saves a library book's records across many repositories and answers two small questions about
 * books. The write methods check or read existing rows, stamp audit fields with the current user
 * and local time, write through the matching repository and log an activity-history entry for each
 * insert, update or delete they make themselves. InsertOrUpdateBook creates missing subject,
 * series and publisher rows, then upserts the book by ISBN and its copy by barcode.
 * UpdateCatalogueCard saves a whole edited card in one pass, while the Maintain methods each save
 * one part of it. For reviews, reservations and tags, the incoming list generally acts as the set
 * to keep, and stored rows missing from it are deleted.
 */
using Syrenor.Lib.Common.Extensions;
using Syrenor.Zaldevex.Common.Helpers;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Interfaces.Logic;
using Syrenor.Zaldevex.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace Syrenor.Zaldevex.Logic
{
    /// <summary>
    /// Holds no state of its own beyond the injected collaborators, so every result depends on what
    /// the repositories return at call time.
    /// </summary>
    public class BookLogic : IBookLogic
    {
        /// <summary>
        /// The first fourteen fields are repositories enlisted directly by
        /// AddRepositoriesToUnitOfWork; the last two are logic objects that enlist their own
        /// repositories.
        /// </summary>
        private readonly IRefSubjectRepository _refSubjectRepository;
        private readonly IRefSeriesRepository _refSeriesRepository;
        private readonly IRefPublisherRepository _refPublisherRepository;
        private readonly IRefBookRepository _refBookRepository;
        private readonly IBdFilterWordRepository _bdFilterWordRepository;
        private readonly ICatalogueRepository _catalogueRepository;
        private readonly IReviewRepository _reviewRepository;
        private readonly ICatalogueTagRepository _catalogueTagRepository;
        private readonly IRefBookTagRepository _refBookTagRepository;
        private readonly ICatalogueTagViewRepository _catalogueTagViewRepository;
        private readonly IBorrowerRepository _borrowerRepository;
        private readonly IBdClassRepository _bdClassRepository;
        private readonly IReservationRepository _reservationRepository;
        private readonly IReviewViewModelRepository _reviewViewModelRepository;
        private readonly IActivityHistoryLogic _activityHistoryLogic;
        private readonly IRefKeywordLogic _refKeywordLogic;
    
        /// <summary>
        /// Stores each dependency as given with no argument checks, so a null only surfaces when a
        /// method that uses that member runs.
        /// </summary>
        public BookLogic(
            IRefSubjectRepository refSubjectRepository, 
            IRefSeriesRepository refSeriesRepository, 
            IRefPublisherRepository refPublisherRepository, 
            IRefBookRepository refBookRepository,
            IBdFilterWordRepository bdFilterWordRepository,
            ICatalogueRepository catalogueRepository, 
            IReviewRepository reviewRepository, 
            ICatalogueTagRepository catalogueTagRepository, 
            IRefBookTagRepository refBookTagRepository, 
            ICatalogueTagViewRepository catalogueTagViewRepository, 
            IBorrowerRepository borrowerRepository,
            IBdClassRepository bdClassRepository,
            IReservationRepository reservationRepository,
            IReviewViewModelRepository reviewViewModelRepository,
            IActivityHistoryLogic activityHistoryLogic,
            IRefKeywordLogic refKeywordLogic
        )
        {
            this._refSubjectRepository = refSubjectRepository;
            this._refSeriesRepository = refSeriesRepository;
            this._refPublisherRepository = refPublisherRepository;
            this._refBookRepository = refBookRepository;
            this._bdFilterWordRepository = bdFilterWordRepository;
            this._catalogueRepository = catalogueRepository;
            this._reviewRepository = reviewRepository;
            this._catalogueTagRepository = catalogueTagRepository;
            this._refBookTagRepository = refBookTagRepository;
            this._catalogueTagViewRepository = catalogueTagViewRepository;
            this._borrowerRepository = borrowerRepository;
            this._bdClassRepository = bdClassRepository;
            this._reservationRepository = reservationRepository;
            this._reviewViewModelRepository = reviewViewModelRepository;
            this._activityHistoryLogic = activityHistoryLogic;
            this._refKeywordLogic = refKeywordLogic;
        }

        /// <summary>
        /// Registers all fourteen repository fields with the caller's unit of work, then asks the
        /// activity-history and keyword logic to register theirs, so the whole object graph is
        /// handed to the same unit of work.
        /// </summary>
        public void AddRepositoriesToUnitOfWork(IUnitOfWork unitOfWork)
        {
            unitOfWork.AddRepository(this._refSubjectRepository);
            unitOfWork.AddRepository(this._refSeriesRepository);
            unitOfWork.AddRepository(this._refPublisherRepository);
            unitOfWork.AddRepository(this._refBookRepository);
            unitOfWork.AddRepository(this._bdFilterWordRepository);
            unitOfWork.AddRepository(this._catalogueRepository);
            unitOfWork.AddRepository(this._reviewRepository);
            unitOfWork.AddRepository(this._catalogueTagRepository);
            unitOfWork.AddRepository(this._refBookTagRepository);
            unitOfWork.AddRepository(this._catalogueTagViewRepository);
            unitOfWork.AddRepository(this._borrowerRepository);
            unitOfWork.AddRepository(this._bdClassRepository);
            unitOfWork.AddRepository(this._reservationRepository);
            unitOfWork.AddRepository(this._reviewViewModelRepository);
            this._activityHistoryLogic.AddRepositoriesToUnitOfWork(unitOfWork);
            this._refKeywordLogic.AddRepositoriesToUnitOfWork(unitOfWork);
        }

        /// <summary>
        /// Upserts a book and one catalogue copy in a fixed order: the reference rows first, then
        /// the book, then the copy, then the keywords.
        /// </summary>
        public void InsertOrUpdateBook(RefBook book,Catalogue catalogue, IEnumerable<RefKeyword> keywords)
        {
            // Captured once for the audit fields; the activity-history calls read the user name
            // again on each call.
            var userName = UserHelper.GetUserName();

            // Unlike series and publisher, the subject is not tested for blank values, so a book
            // with an empty class code and description still creates a subject row for that pair
            // if none exists.
            if (!_refSubjectRepository.Exists(book.ClassCode, book.SubjectDescription))
            {
                // This row's creation time is UTC with milliseconds removed, while the other audit
                // stamps in this class use DateTime.Now.
                _refSubjectRepository.Insert(new RefSubject()
                {
                    ClassCode = book.ClassCode,
                    SubjectDescription = book.SubjectDescription,
                    DeletedInd = false,
                    DateCreated = DateTime.UtcNow.GetDateTimeWithoutMilliseconds(),
                    CreatedBy = UserHelper.GetUserName()
                });

                _activityHistoryLogic.AddActivityHistory(DateTime.Now, "SubjectDescription", "Subject Description", "Insert", 
                    book.ClassCode + " - " + book.SubjectDescription, false, UserHelper.GetUserName());
            }

            // A series is created only when the book names one and no row with that description
            // exists yet; blank or whitespace-only names are skipped with no history entry.
            if (!string.IsNullOrWhiteSpace(book.SeriesDescription) && !_refSeriesRepository.Exists(book.SeriesDescription))
            {
                _refSeriesRepository.AddSeries(book.SeriesDescription);
                _activityHistoryLogic.AddActivityHistory(DateTime.Now, "Series", "Series", "Insert", book.SeriesDescription, false, UserHelper.GetUserName());
            }

            if (!string.IsNullOrWhiteSpace(book.PublisherName) && !_refPublisherRepository.Exists(book.PublisherName))
            {
                _refPublisherRepository.AddPublisher(book.PublisherName);
                _activityHistoryLogic.AddActivityHistory(DateTime.Now, "Publisher", "Publisher", "Insert", book.PublisherName, false, UserHelper.GetUserName());
            }

            // The ISBN decides between insert and update, so calling this twice with the same book
            // updates it the second time and sets LastUpdated instead of DateCreated.
            if (!_refBookRepository.BookExists(book.Isbn))
            {
                book.DateCreated = DateTime.Now;
                book.CreatedBy = userName;
                _refBookRepository.InsertBook(book);
                _activityHistoryLogic.AddActivityHistory(DateTime.Now, "RefBook", "RefBook", "Header", book.Isbn, false, UserHelper.GetUserName());
            }
            else
            {
                book.LastUpdated = DateTime.Now;
                book.UpdatedBy = userName;
                _refBookRepository.UpdateBook(book);
                _activityHistoryLogic.AddActivityHistory(DateTime.Now, "RefBook", "RefBook", "Header", book.Isbn, false, UserHelper.GetUserName());
            }

            // The copy is matched by barcode through a parameterised filter, not by any key on the
            // passed catalogue.
            var existingCatalogue = _catalogueRepository.Get("a.barcode = @barcode",
                new IDbDataParameter[] {new DbParameter("@barcode", catalogue.Barcode)});

            // For an existing copy, only library, location, source library, reference flag and
            // status are copied across; any other field set on the incoming catalogue is not
            // written.
            if (existingCatalogue != null)
            {
                existingCatalogue.LibraryCode = catalogue.LibraryCode;
                existingCatalogue.LocnCode = catalogue.LocnCode;
                existingCatalogue.SourceLibrary = catalogue.SourceLibrary;
                existingCatalogue.ReferenceInd = catalogue.ReferenceInd;
                existingCatalogue.CatStsCode = catalogue.CatStsCode;
                existingCatalogue.LastUpdated = DateTime.Now;
                existingCatalogue.UpdatedBy = userName;

                _catalogueRepository.Update(existingCatalogue);
                _activityHistoryLogic.AddActivityHistory(DateTime.Now, "RefBook", "Catalogue", "Header", catalogue.Barcode, false, UserHelper.GetUserName());
            }
            else
            {
                // The incoming object itself is stamped and inserted, so the caller sees
                // DateCreated and CreatedBy set on it afterwards.
                catalogue.DateCreated = DateTime.Now;
                catalogue.CreatedBy = userName;
                _catalogueRepository.Insert(catalogue);
                _activityHistoryLogic.AddActivityHistory(DateTime.Now, "RefBook", "Catalogue", "Insert", catalogue.Barcode, false, UserHelper.GetUserName());
            }

            // Duplicates are removed with the model's own comparer before the keywords are passed
            // on, so the keyword logic receives each keyword once.
            var keywordsToSave = keywords.Distinct(new RefKeyword.DistinctKeywordComparer()).ToList();
            _refKeywordLogic.AddOrUpdateKeywords(book.Isbn, keywordsToSave);
        }

        /// <summary>
        /// Returns null when the book has no class code or no subject row matches its class code
        /// and description, otherwise the subject's fiction flag.
        /// </summary>
        public bool? IsFiction(string isbn)
        {
            var refBook = _refBookRepository.Get("isbn = @isbn", 
                new IDbDataParameter[]{new DbParameter("@isbn",isbn)});

            if (refBook == null)
            {
                // An unknown ISBN throws instead of returning null, so callers can tell a missing
                // book apart from an unclassified one.
                throw new ArgumentException("Book with ISBN = " + isbn + " not found");
            }

            if (string.IsNullOrEmpty(refBook.ClassCode))
            {
                return null;
            }

            var subject = _refSubjectRepository.Get(refBook.ClassCode, refBook.SubjectDescription);

            return subject?.FictionInd;
        }

        /// <summary>
        /// Cuts the class code at the first FIC: 823FIC gives 823, a code with no FIC comes back
        /// unchanged, and a code starting with FIC gives an empty string. A null class code throws
        /// from IndexOf.
        /// </summary>
        public string GetDeweyCategory(string classCode)
        {
            // A Fiction book's class code often has a FIC added to the end, which has to be ignored when assigning a book to a class category
            return (classCode.IndexOf("FIC", StringComparison.Ordinal) >= 0)
                        ? classCode.Substring(0, classCode.IndexOf("FIC", StringComparison.Ordinal))
                        : classCode;
        }

        /// <summary>
        /// Saves an edited catalogue card: book header, copies, reviews, reservations, keywords and
        /// tags, each only where something is new, changed or removed.
        /// </summary>
        public void UpdateCatalogueCard(RefBook refBook,
                   IEnumerable<Catalogue> catalogues,
                   IEnumerable<RefKeyword> refKeywords,
                   IEnumerable<Review> reviews,
                   IEnumerable<Reservation> reservations,
                   IEnumerable<CatalogueTagView> catalogueTagViews
                )
        {
            var userName = UserHelper.GetUserName();

            // Writes and logs the book only when the repository reports a change, so an unedited
            // card produces no update and no history entry.
            if (_refBookRepository.HasChanges(refBook))
            {
                refBook.LastUpdated = DateTime.Now;
                refBook.UpdatedBy = userName;
                _refBookRepository.UpdateBook(refBook);
                _activityHistoryLogic.AddActivityHistory(DateTime.Now, "RefBook", "RefBook", "Header", refBook.Isbn, false, UserHelper.GetUserName());
            }

            // Copies are only updated here, never inserted or deleted, and each one is skipped
            // unless the repository reports a change.
            foreach (var catalogue in catalogues)
            {
                if (_catalogueRepository.HasChanges(catalogue))
                {
                    catalogue.LastUpdated = DateTime.Now;
                    catalogue.UpdatedBy = userName;
                    _catalogueRepository.Update(catalogue);
                    _activityHistoryLogic.AddActivityHistory(DateTime.Now, "Catalogue", "Catalogue", "Header", catalogue.Barcode, false, UserHelper.GetUserName());                    
                }
            }

            // The reviews are materialised once because the list is enumerated again by the
            // deletion filter below; a lazy sequence would otherwise be evaluated twice.
            var reviewList = reviews as IList<Review> ?? reviews.ToList();
            foreach (var review in reviewList)
            {
                // A known ReviewId is updated only if changed; an unknown one is treated as new
                // and attached to this card's ISBN.
                if (_reviewRepository.Exists(review.ReviewId))
                {
                    if (_reviewRepository.HasChanges(review))
                    {
                        // The borrower and their class are read to refresh the denormalised name
                        // and year code; both results are dereferenced directly, so the person and
                        // their class must exist.
                        var borrower = _borrowerRepository.Get(review.PersonId);
                        var bdClass = _bdClassRepository.Get("clsCode = @clsCode",
                            new IDbDataParameter[] { new DbParameter("@clsCode", borrower.ClsCode) });
                      
                        review.BorrowerName = borrower.BorrowerNameFirstNameFirst;
                        review.YearCode = bdClass.YearCode;
                        review.LastUpdated = DateTime.Now;
                        review.UpdatedBy = userName;
                        _reviewRepository.Update(review);
                        _activityHistoryLogic.AddActivityHistory(DateTime.Now, "Review", "Review", "Header", review.Isbn, false, UserHelper.GetUserName());
                    }
                }
                else
                {
                    review.Isbn = refBook.Isbn;
                    var borrower = _borrowerRepository.Get(review.PersonId);
                    var bdClass = _bdClassRepository.Get("clsCode = @clsCode",
                        new IDbDataParameter[] { new DbParameter("@clsCode", borrower.ClsCode) });

                    review.BorrowerName = borrower.BorrowerNameFirstNameFirst;
                    review.YearCode = bdClass.YearCode;
                    review.DateCreated = DateTime.Now;
                    review.CreatedBy = userName;
                    _reviewRepository.Add(review);
                    _activityHistoryLogic.AddActivityHistory(DateTime.Now, "Review", "Review", "Insert", review.Isbn, false, UserHelper.GetUserName());
                }

            }

            // Stored reviews whose ReviewId is absent from the incoming list are deleted; an empty
            // list therefore deletes every review for the ISBN. Example: stored 1, 2, 3 and
            // incoming 1, 3 deletes 2.
            var cascadingReviewsToBeDeleted = _reviewViewModelRepository.GetForIsbn(refBook.Isbn).Where(x => reviewList.All(r => r.ReviewId != x.ReviewId)).ToList();

            foreach (var review in cascadingReviewsToBeDeleted)
            {
                _reviewRepository.Delete(review.ReviewId);
                _activityHistoryLogic.AddActivityHistory(DateTime.Now, "Review", "Review", "Delete", review.Isbn, false, UserHelper.GetUserName());
            }

            // Reservations are never added or updated here, only pruned: stored ResIds 5, 6, 7
            // with incoming 5, 7 deletes 6.
            var reservationsList = reservations.ToList();
            var cascadingReservationsToBeDeleted =
                _reservationRepository.GetAllForIsbn(refBook.Isbn)
                    .Where(x => reservationsList.All(r => r.ResId != x.ResId))
                    .ToList();

            foreach (var reservation in cascadingReservationsToBeDeleted)

            {
                _reservationRepository.Delete(reservation.ResId);
                _activityHistoryLogic.AddActivityHistory(DateTime.Now, "Reservation", "Reservation", "Delete",
                    reservation.ResId + " " + reservation.Isbn + " - " + reservation.BorrowerName + " reservation", false, UserHelper.GetUserName());
            }

            // Keywords are passed as received, without the duplicate removal that
            // InsertOrUpdateBook applies.
            _refKeywordLogic.AddOrUpdateKeywords(refBook.Isbn, refKeywords.ToList());

            // Materialised once because it is checked item by item and again in both deletion
            // filters.
            var catalogueTagViewList = catalogueTagViews as IList<CatalogueTagView> ?? catalogueTagViews.ToList();

            foreach (var catalogueTagView in catalogueTagViewList)
            {
                // An entry with a barcode is a per-copy tag; one without is an ISBN-level default
                // tag, and each kind has its own table.
                if (!string.IsNullOrEmpty(catalogueTagView.Barcode))
                {
                    // A per-copy tag is added only if that barcode and tag code pair is not stored
                    // yet, so repeated saves do not duplicate it.
                    if (!_catalogueTagRepository.Exists(catalogueTagView.Barcode, catalogueTagView.TagCode))
                    {
                        catalogueTagView.Isbn = refBook.Isbn;
                        catalogueTagView.DateCreated = DateTime.Now;
                        catalogueTagView.CreatedBy = userName;
                        _catalogueTagRepository.Add(new CatalogueTag(catalogueTagView));
                        _activityHistoryLogic.AddActivityHistory(DateTime.Now, "CatalogueTag", "Tag", "Insert",
                            catalogueTagView.Barcode + " - " + catalogueTagView.TagCode, false, UserHelper.GetUserName());
                    }                  
                }
                else
                {
                    // The existence check uses the Isbn the view arrives with; it is set to the
                    // card's ISBN only when a row is added.
                    if (!_refBookTagRepository.Exists(catalogueTagView.Isbn, catalogueTagView.TagCode))
                    {
                        catalogueTagView.Isbn = refBook.Isbn;
                        catalogueTagView.DateCreated = DateTime.Now;
                        catalogueTagView.CreatedBy = userName;
                        _refBookTagRepository.Add(new RefBookTag(catalogueTagView));
                        _activityHistoryLogic.AddActivityHistory(DateTime.Now, "RefBookTag", "Default Tag", "Insert",
                            catalogueTagView.Isbn + " - " + catalogueTagView.TagCode, false, UserHelper.GetUserName());                        
                    }

                }
            }

            // Runs after the additions, so tags just added are in the incoming list and survive. A
            // stored per-copy tag is removed unless an incoming entry matches both its barcode and
            // tag code. The query is evaluated when the loop enumerates it.
            var catalogueTagsToBeDeleted =
                _catalogueTagViewRepository.GetAllTagsForIsbn(refBook.Isbn)
                    .Where(x => !string.IsNullOrEmpty(x.Barcode) && !catalogueTagViewList.Any(c => c.Barcode == x.Barcode && c.TagCode == x.TagCode));
            foreach (var catalogueTagView in catalogueTagsToBeDeleted)
            {
                _catalogueTagRepository.Delete(new CatalogueTag(catalogueTagView));
                _activityHistoryLogic.AddActivityHistory(DateTime.Now, "CatalogueTag", "Tag", "Delete",
                    catalogueTagView.Barcode + " - " + catalogueTagView.TagCode, false, UserHelper.GetUserName());

            }

            // The tags are read again, this time for the ISBN-level rows. A default tag is kept if
            // any incoming entry, with or without a barcode, has the same tag code: a stored
            // default tag X survives when the list only holds X for one copy.
            var allRefBookTags = _catalogueTagViewRepository.GetAllTagsForIsbn(refBook.Isbn);
            var refBookTagsToBeDeleted =
                allRefBookTags
                    .Where(x => string.IsNullOrEmpty(x.Barcode) && catalogueTagViewList.All(c => c.TagCode != x.TagCode));
            foreach (var catalogueTagView in refBookTagsToBeDeleted)
            {
                _refBookTagRepository.Delete(new RefBookTag(catalogueTagView));
                _activityHistoryLogic.AddActivityHistory(DateTime.Now, "RefBookTag", "Default Tag", "Delete",
                    catalogueTagView.Isbn + " - " + catalogueTagView.TagCode, false, UserHelper.GetUserName());

            }
            
        }

        /// <summary>
        /// Saves only the book header, and only when the repository reports a change; an unchanged
        /// book creates no series or publisher rows either.
        /// </summary>
        public void MaintainRefBook(RefBook book)
        {
            var userName = UserHelper.GetUserName();

            if (_refBookRepository.HasChanges(book))
            {
                // Same rule as in InsertOrUpdateBook: a non-blank series name with no existing row
                // gets one created and logged.
                if (!string.IsNullOrWhiteSpace(book.SeriesDescription) && !_refSeriesRepository.Exists(book.SeriesDescription))
                {
                    _refSeriesRepository.AddSeries(book.SeriesDescription);
                    _activityHistoryLogic.AddActivityHistory(DateTime.Now, "Series", "Series", "Insert", book.SeriesDescription, false, UserHelper.GetUserName());
                }

                if (!string.IsNullOrWhiteSpace(book.PublisherName) && !_refPublisherRepository.Exists(book.PublisherName))
                {
                    _refPublisherRepository.AddPublisher(book.PublisherName);
                    _activityHistoryLogic.AddActivityHistory(DateTime.Now, "Publisher", "Publisher", "Insert", book.PublisherName, false, UserHelper.GetUserName());
                }

                book.LastUpdated = DateTime.Now;
                book.UpdatedBy = userName;
                _refBookRepository.UpdateBook(book);
                _activityHistoryLogic.AddActivityHistory(DateTime.Now, "RefBook", "RefBook", "Header", book.Isbn, false, UserHelper.GetUserName());

            }          
        }

        /// <summary>
        /// Rebuilds each copy from its view row and updates it only when the repository reports a
        /// change; no copy is inserted or deleted here.
        /// </summary>
        public void MaintainCatalogue(string isbn,IEnumerable<CatalogueView> catalogueViews)
        {
            var userName = UserHelper.GetUserName();

            foreach (var catalogueView in catalogueViews)
            {
                var catalogue = new Catalogue(catalogueView);

                if (_catalogueRepository.HasChanges(catalogue))
                {
                    catalogue.LastUpdated = DateTime.Now;
                    catalogue.UpdatedBy = userName;
                    _catalogueRepository.Update(catalogue);
                    _activityHistoryLogic.AddActivityHistory(DateTime.Now, "Catalogue", "Catalogue", "Header", catalogue.Barcode, false, UserHelper.GetUserName());

                }
            }

        }

        /// <summary>
        /// Hands the keyword list to the keyword logic as given; this class writes no history entry
        /// of its own for keywords.
        /// </summary>
        public void MaintainKeywords(string isbn, IEnumerable<RefKeyword> refKeywords)
        {
            _refKeywordLogic.AddOrUpdateKeywords(isbn, refKeywords.ToList());
        }

        /// <summary>
        /// Like the review step of UpdateCatalogueCard, but it also refreshes class code and class
        /// description, logs by ReviewId, and can limit deletions to approved reviews.
        /// </summary>
        public void MaintainReviews(string isbn, IEnumerable<Review> reviews,bool approvedOnly)
        {
            var userName = UserHelper.GetUserName();

            // Materialised once because the list is enumerated again by the deletion filter.
            var reviewList = reviews as IList<Review> ?? reviews.ToList();

            foreach (var review in reviewList)
            {
                if (_reviewRepository.Exists(review.ReviewId))
                {
                    if (_reviewRepository.HasChanges(review))
                    {
                        var borrower = _borrowerRepository.Get(review.PersonId);
                        // Borrower and class are dereferenced without checks, so each review's
                        // person and their class must exist.
                        var bdClass = _bdClassRepository.Get("clsCode = @clsCode", new IDbDataParameter[] { new DbParameter("@clsCode", borrower.ClsCode) });
                     
                        review.BorrowerName = borrower.BorrowerNameFirstNameFirst;
                        review.YearCode = bdClass.YearCode;
                        review.ClsCode = bdClass.ClsCode;
                        review.ClsDescription = bdClass.Description;

                        review.LastUpdated = DateTime.Now;
                        review.UpdatedBy = userName;
                        _reviewRepository.Update(review);
                        _activityHistoryLogic.AddActivityHistory(DateTime.Now, "Review", "Review", "Header", review.ReviewId.ToString(), false, UserHelper.GetUserName());

                    }
                }
                else
                {
                    review.Isbn = isbn;
                    var borrower = _borrowerRepository.Get(review.PersonId);
                    var @class = _bdClassRepository.Get("clsCode = @clsCode", new IDbDataParameter[] { new DbParameter("@clsCode", borrower.ClsCode) });
                    review.BorrowerName = borrower.BorrowerNameFirstNameFirst;
                    review.YearCode = @class.YearCode;
                    review.ClsCode = @class.ClsCode;
                    review.ClsDescription = @class.Description;
                    // Reviews entered through this method are marked submitted and approved at
                    // once, with the current user as approver.
                    review.Submitted = true;
                    review.Approved = true;
                    review.ApprovedBy = UserHelper.GetUserName();
                    review.DateCreated = DateTime.Now;
                    review.CreatedBy = userName;
                        
                    _reviewRepository.Add(review);
                    _activityHistoryLogic.AddActivityHistory(DateTime.Now, "Review", "Review", "Insert", review.ReviewId.ToString(), false, UserHelper.GetUserName());
                }

            }

            // Stored reviews for the ISBN whose ReviewId is missing from the incoming list become
            // deletion candidates; an empty list makes every stored review a candidate.
            var cascadingReviewsToBeDeleted = _reviewViewModelRepository.GetForIsbn(isbn).Where(x => reviewList.All(r => r.ReviewId != x.ReviewId)).ToList();

            if (approvedOnly)
            {
                // With approvedOnly set, unapproved stored reviews are kept even when absent from
                // the list. Example: stored 1 approved and 2 unapproved, incoming empty, deletes
                // only 1.
                cascadingReviewsToBeDeleted = cascadingReviewsToBeDeleted.Where(x => x.Approved).ToList();
            }

            foreach (var review in cascadingReviewsToBeDeleted)
            {
                _reviewRepository.Delete(review.ReviewId);
                _activityHistoryLogic.AddActivityHistory(DateTime.Now, "Review", "Review", "Delete", review.ReviewId.ToString() + " " + review.Isbn + " reservation", false, UserHelper.GetUserName());
            }
        }

        /// <summary>
        /// Only removes rows: every stored reservation for the ISBN whose ResId is not in the list
        /// is deleted, and an empty list deletes them all.
        /// </summary>
        public void MaintainReservations(string isbn, IEnumerable<Reservation> reservations)
        {
            // Materialised so each stored reservation is checked against a fixed list and not a
            // sequence evaluated again each time.
            var reservationList = reservations.ToList();
            var cascadingReservationsToBeDeleted =
                _reservationRepository.GetAllForIsbn(isbn)
                    .Where(x => reservationList.All(r => r.ResId != x.ResId))
                    .ToList();

            foreach (var reservation in cascadingReservationsToBeDeleted)

            {
                _reservationRepository.Delete(reservation.ResId);
                _activityHistoryLogic.AddActivityHistory(DateTime.Now, "Reservation", "Reservation", "Delete",
                    reservation.ResId + " " + reservation.Isbn + " reservation", false, UserHelper.GetUserName());
            }
        }

        /// <summary>
        /// Only deletes tags here, using the same matching rules as the tag step of
        /// UpdateCatalogueCard.
        /// </summary>
        public void MaintainTags(string isbn, IEnumerable<CatalogueTagView> catalogueTagViews)
        {
            // this is a weird concoction where we have both a dataset of isbn tags and a dataset of catalogue tags detail...
            // and of course we only want to save the choices into one of them

            var catalogueTagViewList = catalogueTagViews as IList<CatalogueTagView> ?? catalogueTagViews.ToList();

            // where we have a barcode in the first list, but not the second, take the instruction to filter the book for that item

            var catalogueTagsToBeDeleted = _catalogueTagViewRepository.GetAllTagsForIsbn(isbn).Where(x => !string.IsNullOrEmpty(x.Barcode) && !catalogueTagViewList.Any(c => c.Barcode == x.Barcode && c.TagCode == x.TagCode)); 
            // Each stored per-copy tag without an incoming entry of the same barcode and tag code
            // is deleted and logged by barcode and tag code.
            foreach (var catalogueTagView in catalogueTagsToBeDeleted)
            {
                _catalogueTagRepository.Delete(new CatalogueTag(catalogueTagView));
                _activityHistoryLogic.AddActivityHistory(DateTime.Now, "CatalogueTag", "Tag", "Delete", catalogueTagView.Barcode + " - " + catalogueTagView.TagCode, false, UserHelper.GetUserName());
            }

            // where the barcode is not selected, this implies the tag is ISBN level.  Delete any existing tags that don't appear in the really selected list
            // this is the second half of the weird concoction between the two lists

            var refBookTagsToBeDeleted = _catalogueTagViewRepository.GetAllTagsForIsbn(isbn).Where(x => string.IsNullOrEmpty(x.Barcode) && catalogueTagViewList.All(c => c.TagCode != x.TagCode)); 
            // The stored tags are read a second time; a default tag survives if any incoming entry
            // has its tag code, whatever the barcode.
            foreach (var catalogueTagView in refBookTagsToBeDeleted)
            {
                _refBookTagRepository.Delete(new RefBookTag(catalogueTagView));
                _activityHistoryLogic.AddActivityHistory(DateTime.Now, "RefBookTag", "Default Tag", "Delete", catalogueTagView.Isbn + " - " + catalogueTagView.TagCode, false, UserHelper.GetUserName());
            }
        }
    }
}
