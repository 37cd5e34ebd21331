using System;

namespace Syrenor.Lib.Winforms.DatabaseUpdater {
    /// <summary>
    /// VersionNoFrom selects and orders modules, and the dialog sums StepCount for the bar total.
    /// StepExecuted should fire once per step, on the thread running UpdateMethod, because its
    /// handlers update controls directly.
    /// </summary>
    public interface IUpdateModule {
        /// <summary>
        /// Actual version of update module
        /// </summary>
        int VersionNoFrom { get; }

        /// <summary>
        /// Version of application after launch of update module
        /// </summary>
        string VersionNoTo { get; }

        /// <summary>
        /// The action of create or update database
        /// </summary>
        void UpdateMethod();

        /// <summary>
        /// Number of steps
        /// </summary>
        int StepCount { get; }

        /// <summary>
        /// When action will be complete
        /// </summary>
        event EventHandler StepExecuted;
    }
}
