/*
 * Declares tags at two levels: on a reference book keyed by ISBN, and on a catalogue copy keyed by
 * barcode. It also keeps a master tag list, with an existence check for each level.
 */
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Facade
{
    public interface ITagManager
    {
        IEnumerable<CatalogueTagView> GetAllTagsForIsbn(string isbn);
        IEnumerable<Tag> GetAllTags();

        void AddRefBookTag(RefBookTag refBookTag);
        bool RefBookTagExists(string isbn, string tag);
        void AddCatalogueTag(CatalogueTag catalogueTag);
        bool CatalogueTagExists(string barcode, string tag);
        void AddTag(Tag tag);
        bool TagExists(string tag);
        /// <summary>
        /// Checks catalogue-level tags by ISBN, across copies, rather than by a single barcode.
        /// </summary>
        bool AnyCatalogueTagExists(string isbn, string tag);
        /// <summary>
        /// Checks a book-level tag starting from a copy's barcode rather than an ISBN.
        /// </summary>
        bool RefBookTagExistsForBarcode(string barcode, string tag);
    }
}
