/*
 * Data shape for a format that holds a media code alongside a format code, with a description,
 * sort order, a deleted flag and created/updated stamps.
 */
using System;

namespace Syrenor.Zaldevex.Model
{
    public class BdFormat
    {
        public string MediaCode { get; set; }
        public string FormatCode { get; set; }
        public string Description { get; set; }
        public short? SortOrder { get; set; }
        public bool DeletedInd { get; set; }
        public DateTime? DateCreated { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? LastUpdated { get; set; }
        public string UpdatedBy { get; set; }
    }
}
