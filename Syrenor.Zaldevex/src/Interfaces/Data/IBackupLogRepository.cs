/*
 * Declares backup log access: a permissions check, listing logs by type, inserting a log and later
 * recording a result against its id.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Data
{
    public interface IBackupLogRepository : IRepository
    {
        void VerifyPermissions();
        IEnumerable<BackupLog> GetAllForType(string type);
        long Insert(BackupLog backupLog);
        void UpdateResult(long baId, string result);
    }
}
