using System;

namespace Syrenor.Zaldevex.Model
{
    /// <summary>
    /// A tag set on a title as a whole, where CatalogueTag sets one on a single copy.
    /// </summary>
    public class RefBookTag
    {
        public RefBookTag()
        {

        }

        /// <summary>
        /// The view's TagCode lands in Tag; the view must not be null.
        /// </summary>
        public RefBookTag(CatalogueTagView catalogueTagView)
        {
            Isbn = catalogueTagView.Isbn;
            Tag = catalogueTagView.TagCode;
            DateCreated = catalogueTagView.DateCreated;
            CreatedBy = catalogueTagView.CreatedBy;
        }

        public string Isbn { get; set; }
        public string Tag { get; set; }
        public DateTime DateCreated { get; set; }
        public string CreatedBy { get; set; }
    }
}
