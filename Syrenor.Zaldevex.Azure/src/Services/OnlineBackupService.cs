/*
 * Backs up local files to a per-customer Azure blob container, lists its blobs and downloads one
 * back to disk. SetCustomerData stores the customer name, container GUID and SAS details that the
 * other operations read, so it must run first. Each operation builds a new container client from
 * that state by appending the derived container name to the SAS blob URI. Uploaded files get a UTC
 * minute stamp, so the blobs from one run share a prefix.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Azure;
using Azure.Storage.Blobs;
using Azure.Storage.Blobs.Models;
using Azure.Storage.Sas;
using Syrenor.Zaldevex.Azure.Helpers;
using Syrenor.Zaldevex.Azure.Models;
using Syrenor.Zaldevex.Azure.Services.Interfaces;
using Syrenor.Zaldevex.Common.Config;


namespace Syrenor.Zaldevex.Azure.Services
{
    public class OnlineBackupService : IOnlineBackupService
    {
        private string _customerName;
        private Guid _backupContainerGuid;
        private SasData _sasData;


        /// <summary>
        /// Replaces all three pieces of state at once; until this runs, _sasData is null and
        /// building the container client throws a NullReferenceException.
        /// </summary>
        public void SetCustomerData(string customerName, Guid backupContainerGuid, string sasToken, string sasBlobUri)
        {
            _customerName = customerName;
            _backupContainerGuid = backupContainerGuid;
            _sasData = new SasData()
            {
                SasToken = sasToken,
                SasBlobUri = sasBlobUri
            };
        }

        public string GetContainerName()
        {
            return BackupHelper.GetContainerName(_customerName, _backupContainerGuid);
        }


        public DateTime? GetLastBackupDate()
        {
            var lastBackupDate = DateTime.MinValue;
            var container = GetBlobContainerClient();
            if (container == null)
            {
                return lastBackupDate;
            }
            var blobs = container.GetBlobs();
            if (blobs == null)
            {
                return lastBackupDate;
            }
            // Picks the newest blob by LastModified; an empty container yields no blob, and the
            // method then returns DateTime.MinValue rather than null.
            var lastBlob = blobs.OrderByDescending(x => x.Properties.LastModified).FirstOrDefault();
            if (lastBlob == null)
            {
                return lastBackupDate;
            }
            // DateTimeOffset.DateTime drops the offset, so the result is the stored clock time
            // with an unspecified kind.
            lastBackupDate = lastBlob.Properties.LastModified.GetValueOrDefault().DateTime;
            return lastBackupDate;
        }

        public void DoBackup(IEnumerable<string> filesToBackup)
        {
            var container = GetBlobContainerClient();
            // The prefix is computed once, so every file uploaded in one call shares the same
            // minute stamp.
            var backupFilePrefix = GetBackupFilePrefix();
            foreach (var fileName in filesToBackup)
            {
                // Only the file-name part of the path is kept, giving blob names such as
                // ZaldevexBackup_yyyyMMddHHmm_ followed by the file name.
                var backupFileName = backupFilePrefix + "_" + Path.GetFileName(fileName);
                using (var fileStream = File.OpenRead(fileName))
                {
                    container.UploadBlob(backupFileName, fileStream);
                }
            }
        }

        public void DoBackup()
        {
            // The config file sits in the db folder under the base directory. A \ZaldevexBackup
            // segment is removed from that path.
            var xmlLocation = Path.Combine(AppDomain.CurrentDomain.BaseDirectory + "db\\", "SchoolLibraryConfig.xml");
            if (xmlLocation.Contains("ZaldevexBackup"))
            {
                xmlLocation = xmlLocation.Replace("\\ZaldevexBackup", "");
            }
            // The upload loop opens the configured database and workgroup names as file paths, so
            // they must resolve to readable files.
            var config = SchoolLibraryConfig.Instance;
            var filesToBackup = new[]
            {
                config.DatabaseName,
                config.WorkgroupName,
                xmlLocation
            }.ToList();
            DoBackup(filesToBackup);

        }


        public List<BlobDir> GetBlobs()
        {
            var results = GetBlobContainerClient().GetBlobs().Select(blobItem => new BlobDir
            {
                Name = blobItem.Name, BackupDate = blobItem.Properties.LastModified.GetValueOrDefault().DateTime,
                Size = blobItem.Properties.ContentLength != null
                    ? blobItem.Properties.ContentLength.ToString()
                    : ""
            }).ToList();
            return results ;
        }

        public void DoRestore(string blobName, string fileName)
        {
            var container = GetBlobContainerClient();
            var blobClient = container.GetBlobClient(blobName);
            // FileMode.Create overwrites any existing file at the target path.
            using (var fs = File.Open(fileName, FileMode.Create))
            {
                blobClient.DownloadTo(fs);
            }
        }

        private BlobContainerClient GetBlobContainerClient()
        {
            var containerName = GetContainerName();
            var sasToken = _sasData.SasToken;
            // The base URI and the container name are joined by plain concatenation, so the base
            // URI must end with a slash for the container name to form its own path segment.
            var sasBlobUri = _sasData.SasBlobUri + containerName;
            var credentials = new AzureSasCredential(sasToken);
            var blobContainerClient = new BlobContainerClient(new Uri(sasBlobUri), credentials);
            return blobContainerClient;
        }

        private string GetBackupFilePrefix()
        {
            // A minute-precision UTC stamp in yyyyMMddHHmm order follows the fixed ZaldevexBackup_
            // text.
            return
                $"ZaldevexBackup_{DateTime.UtcNow.Year:0000}{DateTime.UtcNow.Month:00}{DateTime.UtcNow.Day:00}{DateTime.UtcNow.Hour:00}{DateTime.UtcNow.Minute:00}";
        }
    }
}
