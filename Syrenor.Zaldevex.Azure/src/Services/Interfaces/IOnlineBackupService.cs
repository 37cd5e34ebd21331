/*
 * Contract for backing up files to one customer's blob container, listing the stored backups and
 * restoring one of them to a local file.
 */
using System;
using System.Collections.Generic;
using Syrenor.Zaldevex.Azure.Models;

namespace Syrenor.Zaldevex.Azure.Services.Interfaces
{
    public interface IOnlineBackupService
    {
        void SetCustomerData(string customerName, Guid backupContainerGuid, string sasToken, string sasBlobUri);
        string GetContainerName();
        DateTime? GetLastBackupDate();
        void DoBackup(IEnumerable<string> filesToBackup);
        void DoBackup();
        List<BlobDir> GetBlobs();
        void DoRestore(string blobName, string fileName);
    }
}
