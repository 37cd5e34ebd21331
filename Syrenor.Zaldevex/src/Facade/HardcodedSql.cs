namespace Syrenor.Zaldevex.Facade
{
    /// <summary>
    /// The where clauses the book request manager passes its repositories.
    /// </summary>
    public static class HardcodedSql
    {
        /// <summary>
        /// No filter: every request, on the request table and the summary view alike.
        /// </summary>
        public const string BookRequestSelectAll = "";

        /// <summary>
        /// A request is fulfilled once the library holds a copy of its ISBN (a guess: no request
        /// records that it was met).
        /// </summary>
        public const string BookRequestSelectAllFulfilled = "ISBN IN (SELECT isbn FROM catalogue)";

        public const string BookRequestSelectByIsbnAndPersonId = "ISBN = @Isbn AND PersonId = @PersonId";
    }
}
