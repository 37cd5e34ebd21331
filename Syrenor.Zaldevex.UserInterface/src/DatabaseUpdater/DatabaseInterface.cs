namespace Syrenor.Zaldevex.UserInterface.DatabaseUpdater
{
    /// <summary>
    /// The database's own groups the update modules grant rights to.
    /// </summary>
    public static class DatabaseInterface
    {
        public const string Writers = "Writers";
        public const string Administrators = "Admins";
    }
}
