/*
 * Declares history entries tied to a backup log: listing those for one log id and inserting new
 * entries.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Data
{
    public interface IBackupHistoryRepository : IRepository
    {
        IEnumerable<BackupHistory> GetAllForLog(long baId);
        long Insert(BackupHistory backupHistory);
    }
}
