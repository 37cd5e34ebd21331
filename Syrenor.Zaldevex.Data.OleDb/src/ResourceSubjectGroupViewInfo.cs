namespace Syrenor.Zaldevex.Data.OleDb
{
    /// <summary>
    /// Column names of ResourceSubjectGroupView, the Dewey ranges the stock reports group by.
    /// </summary>
    public static class ResourceSubjectGroupViewInfo
    {
        public const string DeweyNoFrom = "DeweyNoFrom";
        public const string DeweyNoTo = "DeweyNoTo";
        public const string Description = "Description";
    }
}
