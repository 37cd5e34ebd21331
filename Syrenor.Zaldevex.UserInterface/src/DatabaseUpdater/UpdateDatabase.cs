/*
 * Hands the current version, the update modules and the backup action to the library
 * DatabaseUpdater, then runs its Update.
 */
using System;
using System.Collections.Generic;
using Syrenor.Lib.Winforms.DatabaseUpdater;

namespace Syrenor.Zaldevex.UserInterface.DatabaseUpdater
{
    public class UpdateDatabase
    {
        public static void Update( int actualVersion, IEnumerable<IUpdateModule> updateModules, Action backupAction ) {
            var obj = new Lib.Winforms.DatabaseUpdater.DatabaseUpdater( actualVersion, updateModules, backupAction );
            obj.Update();
        }
    }
}
