namespace Syrenor.Zaldevex.Data.OleDb
{
    /// <summary>
    /// Column names of the catalogue table that the stock reports read.
    /// </summary>
    public static class CatalogueInfo
    {
        public const string ClassCode = "ClassCode";
    }
}
