using System;
using System.Collections.Generic;
using System.Linq;

namespace Syrenor.Lib.Winforms.DatabaseUpdater {
    /// <summary>
    /// Picks the update modules that apply to the current database version and runs them in a modal
    /// DatabaseUpdateDialog.
    /// </summary>
    public class DatabaseUpdater {
        /// <summary>
        /// Actual version of database structure
        /// </summary>
        private readonly int _actualVersion;

        /// <summary>
        /// Foregone update modules to be executed
        /// </summary>
        private readonly IEnumerable<IUpdateModule> _modules;

        /// <summary>
        /// Database backup action
        /// </summary>
        private readonly Action _backupAction;

        /// <summary>
        /// Constructor of update process
        /// </summary>
        /// <param name="actualVersion">Actual version of database structure</param>
        /// <param name="modules">Foregone update modules to be executed</param>
        /// <param name="backupAction">Database backup action</param>
        public DatabaseUpdater(int actualVersion, IEnumerable<IUpdateModule> modules, Action backupAction) {
            _actualVersion = actualVersion;
            _modules = modules;
            _backupAction = backupAction;
        }

        /// <summary>
        /// Update database to newest version
        /// </summary>
        public void Update() {
            // Modules starting at or above the actual version run, lowest first. For example,
            // actual 5 with modules from 3, 5 and 6 runs 5, then 6. ToList fixes the selection so
            // the dialog does not re-filter on each enumeration.
            var modulesToExecute = _modules.Where(p => p.VersionNoFrom >= _actualVersion).OrderBy(p => p.VersionNoFrom).ToList();
            if (!modulesToExecute.Any()) {
                // Finding no applicable module is treated as an error, which also keeps the dialog
                // from receiving an empty list.
                throw new ApplicationException(string.Format(Texts.DatabaseNoUpdateFound, _actualVersion));
            }

            var updateForm = new DatabaseUpdateDialog() {Modules = modulesToExecute, BackupAction = _backupAction};
            // Blocks until the dialog is closed.
            updateForm.ShowDialog();
        }
    }
}
