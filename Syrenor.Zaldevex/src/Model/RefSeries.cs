/*
 * Holds one series row as plain properties keyed by Description. A new instance starts with
 * DeletedInd false and with SortOrder and the audit dates null.
 */
using System;

namespace Syrenor.Zaldevex.Model
{
    /// <summary>
    /// A book series, keyed by its description.
    /// </summary>
    public class RefSeries
    {
        #region Properties

        public string Description { get; set; }
        public short? SortOrder { get; set; }
        public bool DeletedInd { get; set; }
        public DateTime? DateCreated { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? LastUpdated { get; set; }
        public string UpdatedBy { get; set; }
        #endregion
    }
}
