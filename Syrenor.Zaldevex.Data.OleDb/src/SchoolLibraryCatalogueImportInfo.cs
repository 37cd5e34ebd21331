/*
 * Gathers the staging table's name and its column names as constants, so the SQL refers to each by
 * a single spelling.
 */
namespace Syrenor.Zaldevex.Data.OleDb
{
    /// <summary>
    /// The catalogue import staging table and its column names, from which
    /// SchoolLibraryCatalogueImportRepository builds its SQL.
    /// </summary>
    public static class SchoolLibraryCatalogueImportInfo
    {
        /// <summary>
        /// Each value must match the database name exactly. Being const, it is copied into any
        /// calling assembly at compile time, so a change takes effect there only after that
        /// assembly is rebuilt.
        /// </summary>
        public const string TableName = "SchoolLibraryCatalogueImport";

        /// <summary>
        /// Renaming a column means changing its value here; the constant's own identifier can stay,
        /// since callers use only the identifier.
        /// </summary>
        public const string SlciId = "SlciId";
        public const string Isbn = "Isbn";
        public const string Barcode = "Barcode";
        public const string Title = "Title";
        public const string Author = "Author";
        public const string ClassCode = "ClassCode";
        public const string SubjectDescription = "SubjectDescription";
        public const string FictionInd = "FictionInd";
        public const string FormatCode = "FormatCode";
        public const string MediaCode = "MediaCode";
        public const string SchemeCode = "SchemeCode";
        public const string SeriesDescription = "SeriesDescription";
        public const string LevelNo = "LevelNo";
        public const string PublisherName = "PublisherName";
        public const string PublicationYear = "PublicationYear";
        public const string Price = "Price";
        public const string SourceLibrary = "SourceLibrary";
        public const string CatStsCode = "CatStsCode";
        public const string LibraryCode = "LibraryCode";
        public const string LocnCode = "LocnCode";
        public const string ReferenceInd = "ReferenceInd";
        public const string YearNoMinAllowed = "YearNoMinAllowed";
        public const string Notes = "Notes";
        public const string ImportMessage = "ImportMessage";
        public const string ImportDetailedMessage = "ImportDetailedMessage";
        public const string SourceLibraryBookRecord = "SourceLibraryBookRecord";
        public const string OkToProcess = "OkToProcess";
    }
}
