namespace Syrenor.Zaldevex.UserInterface.DatabaseUpdater
{
    /// <summary>
    /// The database role and account of the metadata tools the update modules grant rights to.
    /// </summary>
    public static class IdentStrings
    {
        public const string TridionRole = "TridionRole";
        public const string TridionUser = "TridionUser";
    }
}
