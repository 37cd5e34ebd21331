using System;

namespace Syrenor.Zaldevex.Model
{
    /// <summary>
    /// A subject within a classification code; the pair of class code and description is the key.
    /// </summary>
    public class RefSubject
    {
        #region Properties

        public string ClassCode { get; set; }
        public string SubjectDescription { get; set; }
        public bool FictionInd { get; set; }
        public int? SortOrder { get; set; }
        public bool DeletedInd { get; set; }
        public DateTime? DateCreated { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? LastUpdated { get; set; }
        public string UpdatedBy { get; set; }
        #endregion
    }
}
