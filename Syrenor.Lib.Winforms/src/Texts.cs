namespace Syrenor.Lib.Winforms {
    /// <summary>
    /// Texts the database updater shows.
    /// </summary>
    internal static class Texts {
        /// <summary>{0}: the database version.</summary>
        internal const string DatabaseNoUpdateFound = "No database update found for version {0}.";

        internal const string DatabaseNSimpleDialogTheVersionIs = "The version of the application will be changed to ";

        /// <summary>{0}: the steps done; {1}: all the steps.</summary>
        internal const string ModuleUpdateStepInfo = "Step {0} of {1}";
    }
}
