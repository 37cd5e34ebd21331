/*
 * Declares the facade for reference books keyed by ISBN and their catalogued copies. It covers
 * inserting a book with its catalogue and keywords, and maintaining its catalogues, keywords,
 * reviews, reservations and tags. It also covers author and illustrator lookups, unused publisher
 * and series cleanup, and moving or withdrawing items. Existence checks on media, format, scheme,
 * subject, series, publisher and reading level values sit alongside these. Several checks return a
 * bool and pass a message back through an out string.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Facade
{
    public interface IRefBookManager
    {
        void InsertBook(RefBook book, Catalogue catalogue,
            IEnumerable<RefKeyword> keywords);

        RefBook Get(string isbn);

        IEnumerable<AuthorLookup> GetAuthors();

        IEnumerable<AuthorLookup> GetValidAuthors();

        IEnumerable<IllustratorLookup> GetIllustrators();

        /// <summary>
        /// The Count methods and the Remove methods for unused publishers and series all return an
        /// int. A caller can therefore show a count before removing.
        /// </summary>
        int UnusedPublisherCount();

        int UnusedSeriesCount();

        int UnusedPublisherRemove();

        int UnusedSeriesRemove();

        bool HasAnActiveBook(string isbn);

        void MaintainRefBook(RefBook book);

        void MaintainCatalogues(string isbn, IEnumerable<CatalogueView> catalogues);

        void MaintainKeywords(string isbn, IEnumerable<RefKeyword> refKeywords);

        /// <summary>
        /// The approvedOnly flag goes in with the reviews, so the caller picks which reviews this
        /// maintenance covers.
        /// </summary>
        void MaintainReviews(string isbn, IEnumerable<Review> reviews, bool approvedOnly);

        void MaintainReservations(string isbn, IEnumerable<Reservation> reservations);

        void MaintainTags(string isbn, IEnumerable<CatalogueTagView> catalogueTagViews);

        IEnumerable<AddBooksView> GetLastThirtyAddBooksView();
        IEnumerable<AddBooksView> GetAll();
        AddBooksView GetUsingBarcode(string barcode);

        /// <summary>
        /// Takes a concrete List of items plus the target library and location codes, not an
        /// IEnumerable.
        /// </summary>
        void MoveItems(List<AddBooksView> books, string libraryCode, string locnCode);
        void WithdrawItems(List<AddBooksView> books);

        IEnumerable<AddBooksView> GetAllForIsbn(string isbn);

        string GetLastIsbnAdded(string userName);

        string IsbnAutoGen();

        bool BooksByFormatCodeExist(string mediaCode, string formatCode);

        bool BooksByMediaCodeExist(string mediaCode);

        bool BooksBySchemeCodeExist(string schemeCode);

        bool BooksBySubjectExist(string classCode, string subjectDescription);

        bool BooksBySeriesExist(string description);

        bool BooksByPublisherExist(string name);
        bool BooksByReadingLevelExist(string levelNo);

        /// <summary>
        /// Returns whether the ISBN's book can be deleted and passes a message back through the out
        /// parameter, for use before DeleteBook.
        /// </summary>
        bool CanDelete(string isbn, out string message);

        void DeleteBook(string isbn);

        /// <summary>
        /// Each AddIfRequired method takes the caller's current lookup list along with the new
        /// value and returns a bool. A mutable list type lets an implementation add to the caller's
        /// list in place.
        /// </summary>
        bool PublisherAddIfRequired(string publisherName, IList<RefPublisher> allPublishers);
        bool SeriesAddIfRequired(string seriesDescription, IList<RefSeries> allSeries);

        bool SubjectAddIfRequired(string classCode, string subjectDescription,
            IList<RefSubject> allSubjects);

        bool AuthorAddIfRequired(string author,
            IList<AuthorLookup> allAuthors);

        /// <summary>
        /// Takes a BindingList here, where the other AddIfRequired methods take an IList.
        /// </summary>
        bool IllustratorAddIfRequired(string illustrator,
            BindingList<IllustratorLookup> allIllustrators);

        /// <summary>
        /// Follows the same pattern as CanDelete: a bool result with a message through the out
        /// parameter.
        /// </summary>
        bool HasABookInTheLibrary(string isbn, out string message);
    }
}
