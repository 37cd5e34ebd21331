/*
 * Holds the two reasons a school year cannot be deleted: classes still belong to it, or loans have
 * been recorded against it.
 */
namespace Syrenor.Zaldevex.Facade.Resources
{
    /// <summary>
    /// Messages for school years.
    /// </summary>
    public static class BdYearController
    {
        public const string YearCannotBeDeletedBdClassExists = "This year cannot be deleted because classes belong to it.";
        public const string YearCannotBeDeletedYearUsedInLedgerEntries = "This year cannot be deleted because loans have been recorded against it.";
    }
}
