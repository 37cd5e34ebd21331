namespace Syrenor.Lib.Common.Logging.Constants
{
    /// <summary>
    /// The keys that values are logged under.
    /// </summary>
    public static class LogKeys
    {
        /// <summary>
        /// Each value is its constant's own name, so a key reads the same in code as in the logged
        /// output.
        /// </summary>
        public const string BorrowerFeePaidId = "BorrowerFeePaidId";
        public const string ClsCode = "ClsCode";
        public const string Isbn = "Isbn";
        public const string Keyword = "Keyword";
        public const string LibraryCode = "LibraryCode";
        public const string Model = "Model";
        public const string PersonId = "PersonId";
        public const string YearCode = "YearCode";
    }
}
