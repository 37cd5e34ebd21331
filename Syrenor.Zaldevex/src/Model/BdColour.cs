/*
 * Data shape for a colour entry that pairs a text code with an integer colour number, plus sort
 * order, a deleted flag and created/updated stamps.
 */
using System;

namespace Syrenor.Zaldevex.Model
{
    public class BdColour
    {
        public string ColourCode { get; set; }
        public int ColourNo { get; set; }
        public short? SortOrder { get; set; }
        public bool DeletedInd { get; set; }
        public DateTime? DateCreated { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? LastUpdated { get; set; }
        public string UpdatedBy { get; set; }
    }
}
