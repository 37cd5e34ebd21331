using System;
using System.Collections.Generic;

namespace Syrenor.Zaldevex.Model
{
    /// <summary>
    /// A search keyword stored against a title, keyed by ISBN and keyword together.
    /// </summary>
    public class RefKeyword
    {
        #region Properties

        public string Isbn { get; set; }
        public string Keyword { get; set; }
        /// <summary>
        /// Where the keyword came from; "user" marks one entered by a user.
        /// </summary>
        public string Source { get; set; }
        public DateTime? DateCreated { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? LastUpdated { get; set; }
        public string UpdatedBy { get; set; }
        #endregion

        /// <summary>
        /// Two keywords are the same when they share the key, ISBN and keyword, compared without
        /// case as the database compares them.
        /// </summary>
        public class DistinctKeywordComparer : IEqualityComparer<RefKeyword>
        {
            public bool Equals(RefKeyword x, RefKeyword y)
            {
                return string.Equals(x?.Isbn, y?.Isbn, StringComparison.OrdinalIgnoreCase) &&
                       string.Equals(x?.Keyword, y?.Keyword, StringComparison.OrdinalIgnoreCase);
            }

            public int GetHashCode(RefKeyword obj)
            {
                return StringComparer.OrdinalIgnoreCase.GetHashCode(obj.Keyword ?? string.Empty);
            }
        }
    }
}
