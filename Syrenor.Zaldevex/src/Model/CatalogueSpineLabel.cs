/*
 * Tracks a spine label for a barcode: its source class code and author, last update, and print
 * time and printer.
 */
using System;

namespace Syrenor.Zaldevex.Model
{
    public class CatalogueSpineLabel
    {
        public long CatSpineLabelId { get; set; }
        public string Barcode { get; set; }
        public DateTime LastUpdated { get; set; }
        public string UpdatedBy { get; set; }
        public string ClassCodeOriginal { get; set; }
        public string AuthorOriginal { get; set; }
        public DateTime? DatePrinted { get; set; }
        public string PrintedBy { get; set; }
    }
}
