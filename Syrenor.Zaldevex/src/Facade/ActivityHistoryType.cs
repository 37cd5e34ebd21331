namespace Syrenor.Zaldevex.Facade
{
    /// <summary>
    /// The names activity history rows are recorded under.
    /// </summary>
    public static class ActivityHistoryType
    {
        public const string Holidays = "Holidays";
        public const string LibraryLocations = "LibraryLocations";
    }
}
