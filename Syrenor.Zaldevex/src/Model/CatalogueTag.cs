/*
 * A tag on a catalogue barcode with creation audit fields. It can be created empty or from a
 * CatalogueTagView.
 */
using System;

namespace Syrenor.Zaldevex.Model
{
    public class CatalogueTag
    {
        public CatalogueTag()
        {

        }

        public CatalogueTag(CatalogueTagView catalogueTagView)
        {
            Barcode = catalogueTagView.Barcode;
            // The view's TagCode becomes Tag; other view members are not copied.
            Tag = catalogueTagView.TagCode;
            DateCreated = catalogueTagView.DateCreated;
            CreatedBy = catalogueTagView.CreatedBy;
        }

        public string Barcode { get; set; }
        public string Tag { get; set; }
        public DateTime DateCreated { get; set; }
        public string CreatedBy { get; set; }
    }
}
