namespace Common.Constants
{
    /// <summary>
    /// Values of SchoolLibraryConfig.DatabaseType.
    /// </summary>
    public static class AppConstants
    {
        /// <summary>
        /// A configured DatabaseType is expected to hold one of these two strings.
        /// </summary>
        public const string DATABASE_TYPE_MS_ACCESS = "MsAccess";
        public const string DATABASE_TYPE_SQL_SERVER = "SqlServer";
    }
}
