namespace Syrenor.Zaldevex.Interfaces.Utility
{
    /// <summary>
    /// Text shared by the data layer and its callers.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Joins a copy's tag codes into one line.
        /// </summary>
        public const string CatalogueTagSeperator = ", ";
    }
}
