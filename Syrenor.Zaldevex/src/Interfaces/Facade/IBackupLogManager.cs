/*
 * Declares reads of BackupLog entries by type, an insert that returns a long, and a list of
 * BackupHistory records for a long id.
 */
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Facade
{
    public interface IBackupLogManager
    {
        IEnumerable<BackupLog> GetAllForType( string type );

        long Insert (BackupLog backupLog );

        IEnumerable<BackupHistory> GetBackupHistoriesForId ( long baId );
    }
}
