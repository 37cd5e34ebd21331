/*
 * Describes one location within a library, keyed by library and location codes, with display text,
 * an optional sort order, a deleted flag and nullable creation and update audit fields.
 */
using Syrenor.Lib.Common.Extensions;
using System;

namespace Syrenor.Zaldevex.Model
{
    using System;
    
    
    
    public class LibraryLocation
    {
        /// <summary>
        /// A compile-time constant, so callers can compare location codes against it without an
        /// instance.
        /// </summary>
        public const string QuarantineLocation = "QUARANTINE";

        public string LibraryCode { get; set; }
    
        public string LocnCode { get; set; }
    
        public string Description { get; set; }
    
        public string LocationDescription { get; set; }
    
        public Nullable<short> SortOrder { get; set; }
    
        public bool DeletedInd { get; set; }

        public Nullable<System.DateTime> DateCreated { get; set; }
    
        public string CreatedBy { get; set; }

        public Nullable<System.DateTime> LastUpdated { get; set; }
    
        public string UpdatedBy { get; set; }
    }
}
