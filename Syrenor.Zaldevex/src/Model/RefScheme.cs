using System;

namespace Syrenor.Zaldevex.Model
{
    /// <summary>
    /// A scheme a title can be listed under, keyed by its code.
    /// </summary>
    public class RefScheme
    {
        #region Properties

        public string SchemeCode { get; set; }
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
