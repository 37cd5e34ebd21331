namespace Syrenor.Zaldevex.UserInterface.Infrastructure
{
    /// <summary>
    /// List of standard windows folder paths accessible through the Windows Shell API to be used with <see cref="KnownFolders"/>
    /// </summary>
    /// <remarks>
    /// Further reference and details - <seealso>
    ///     <cref>https://msdn.microsoft.com/en-us/library/windows/desktop/dd378457(v=vs.85).aspx</cref>
    /// </seealso>
    /// </remarks>
    public enum KnownFolder
    {
        /// <summary>
        /// The common contacts folder containing the users contact list.
        /// </summary>
        Contacts,

        /// <summary>
        /// The common desktop shortcut folder containing everything seen on the Desktop.
        /// </summary>
        Desktop,

        /// <summary>
        /// The documents library.
        /// </summary>
        Documents,

        /// <summary>
        /// The downloads folder.
        /// </summary>
        Downloads,

        /// <summary>
        /// The folder containing sites saved as favorites in Internet Explorer.
        /// </summary>
        Favorites,

        /// <summary>
        /// The links folder containing shortcuts to commonly used folders in the shell namespace.
        /// </summary>
        Links,

        /// <summary>
        /// The music library.
        /// </summary>
        Music,

        /// <summary>
        /// The picture library.
        /// </summary>
        Pictures,

        /// <summary>
        /// The saved games folder.
        /// </summary>
        SavedGames,

        /// <summary>
        /// The searches folder.
        /// </summary>
        SavedSearches,

        /// <summary>
        /// The video library.
        /// </summary>
        Videos
    }
}
