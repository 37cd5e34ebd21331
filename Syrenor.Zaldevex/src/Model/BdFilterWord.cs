/*
 * Data shape for a filter word, with separate flags for whether it applies to titles and to
 * keywords, plus sort order, a deleted flag and created/updated stamps.
 */
using System;

namespace Syrenor.Zaldevex.Model
{
    public class BdFilterWord
    {
        public string Word { get; set; }
        public bool TitleInd { get; set; }
        public bool KeywordInd { get; set; }
        public short? SortOrder { get; set; }
        public bool DeletedInd { get; set; }
        public DateTime? DateCreated { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? LastUpdated { get; set; }
        public string UpdatedBy { get; set; }
    }
}
