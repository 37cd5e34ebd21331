/*
 * Declares book rules: insert or update of a book with its catalogue and keywords, and fiction and
 * Dewey lookups. It also has per-part maintenance and one call updating the whole catalogue card.
 * Like the other logic interfaces, it can add its repositories to a caller's unit of work.
 */
using System.Collections.Generic;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;


namespace Syrenor.Zaldevex.Interfaces.Logic
{
    public interface IBookLogic
    {
        void AddRepositoriesToUnitOfWork(IUnitOfWork unitOfWork);

        void InsertOrUpdateBook(RefBook book, Catalogue catalogue, IEnumerable<RefKeyword> keywords);

        /// <summary>
        /// Returns a nullable bool, so a caller must handle null as well as true and false.
        /// </summary>
        bool? IsFiction(string isbn);
        string GetDeweyCategory(string classCode);

        /// <summary>
        /// Takes every part of a catalogue card at once: the book, copies, keywords, reviews,
        /// reservations and tags.
        /// </summary>
        void UpdateCatalogueCard(RefBook refBook, IEnumerable<Catalogue> catalogues,
            IEnumerable<RefKeyword> refKeywords, IEnumerable<Review> reviews, IEnumerable<Reservation> reservations,
            IEnumerable<CatalogueTagView> catalogueTagViews);


        void MaintainRefBook(RefBook book);

        void MaintainCatalogue(string isbn, IEnumerable<CatalogueView> catalogueViews);

        void MaintainKeywords(string isbn, IEnumerable<RefKeyword> refKeywords);

        void MaintainReviews(string isbn, IEnumerable<Review> reviews, bool approvedOnly);

        void MaintainReservations(string isbn, IEnumerable<Reservation> reservations);

        void MaintainTags(string isbn, IEnumerable<CatalogueTagView> catalogueTagViews);
    }
}
