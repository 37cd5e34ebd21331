/*
 * Holds one publisher row as plain properties keyed by Name. DeletedInd is a non-nullable bool, so
 * a new instance starts with it false, while SortOrder and the audit dates start null.
 */
using System;

namespace Syrenor.Zaldevex.Model
{
    /// <summary>
    /// A publisher, keyed by its name.
    /// </summary>
    public class RefPublisher
    {
        #region Properties

        public string Name { get; set; }
        public short? SortOrder { get; set; }
        public bool DeletedInd { get; set; }
        public DateTime? DateCreated { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? LastUpdated { get; set; }
        public string UpdatedBy { get; set; }
        #endregion
    }
}
