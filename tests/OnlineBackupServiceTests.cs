/*
 * Signs in through the SAS service client to get the customer and SAS data, then hands them to the
 * backup service. It then empties that customer's container in local development storage, so the
 * first read of the last backup date finds no blobs and must give MinValue. After one file is
 * backed up, the date must fall within a minute of now.
 */
using System;
using System.IO;
using Azure.Storage.Blobs;
using Syrenor.Zaldevex.Azure.Services;
using Xunit;

namespace Zaldevex.Tests
{
    /// <summary>
    /// 004's OnlineBackupService on Azurite, through the customer and SAS the online-service
    /// stand-in gives the program (both started by `bash run.sh test`).
    /// </summary>
    public class OnlineBackupServiceTests
    {
        [Fact]
        public void LastBackupDateIsMinValueForAnEmptyContainerThenTheNewestBackupsDate()
        {
            var service = new OnlineBackupService();
            using (var client = new SasServiceClient("sample", "1234-5678"))
            {
                var customer = client.GetServiceClient().CallService(online => online.GetCustomer());
                var sasData = client.GetServiceClient().CallService(online => online.GetSasData());
                service.SetCustomerData(customer.CustomerName, customer.BackupContainerGuid.Value, sasData.SasToken, sasData.SasBlobUri);
            }
            // The container name comes from the service itself, so the test clears exactly the
            // container the backup writes to.
            var container = new BlobServiceClient("UseDevelopmentStorage=true").GetBlobContainerClient(service.GetContainerName());
            container.CreateIfNotExists();
            foreach (var blob in container.GetBlobs())
            {
                container.DeleteBlob(blob.Name);
            }
            string file = Path.Combine(TestFiles.Folder, "last-backup.mdb");
            File.WriteAllText(file, "database");

            Assert.Equal(DateTime.MinValue, service.GetLastBackupDate());
            service.DoBackup(new[] { file });
            Assert.InRange(service.GetLastBackupDate().Value, DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow.AddMinutes(1));
        }
    }
}
