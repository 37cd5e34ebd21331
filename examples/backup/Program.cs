using System;
using System.IO;
using System.Linq;
using Azure.Storage.Blobs;
using Azure.Storage.Sas;
using Syrenor.Zaldevex.Azure.Helpers;
using Syrenor.Zaldevex.Azure.Services.Interfaces;
using IocHelper = Syrenor.Zaldevex.Common.Helpers.IocHelper;

namespace Zaldevex.Examples
{
    /// <summary>
    /// The backup example: 004's OnlineBackupService backs the files named up to a container of
    /// the example's own on Azurite, lists the container's backups and restores the newest into
    /// restored/ beside the example. The token for the container is made here, with Azurite's
    /// development account, as the online service makes one for a customer.
    /// </summary>
    public static class Program
    {
        private const string ConnectionString = "DefaultEndpointsProtocol=http;AccountName=devstoreaccount1;" +
            "AccountKey=Eby8vdM02xNOcqFlqUwJPLlmEtlCDXJ1OUzFT50uSRZ6IFsuFq2UVErCz4I6tq/K1SZFPTOtr/KBHBeksoGMGw==;BlobEndpoint=http://127.0.0.1:10000/devstoreaccount1;";

        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("usage: BackupExample.exe file...");
                return 2;
            }
            const string customerName = "Example School";
            var backupContainerGuid = Guid.NewGuid();
            var container = new BlobServiceClient(ConnectionString).GetBlobContainerClient(BackupHelper.GetContainerName(customerName, backupContainerGuid));
            container.CreateIfNotExists();
            var sasUri = container.GenerateSasUri(BlobContainerSasPermissions.Read | BlobContainerSasPermissions.List |
                BlobContainerSasPermissions.Create | BlobContainerSasPermissions.Write, DateTimeOffset.UtcNow.AddHours(1));

            Syrenor.Zaldevex.Azure.Helpers.IocHelper.Configure(IocHelper.Container);
            var service = IocHelper.Resolve<IOnlineBackupService>();
            service.SetCustomerData(customerName, backupContainerGuid, sasUri.Query.TrimStart('?'), StorageHelper.ParseConnectionString(ConnectionString)["BlobEndpoint"] + "/");
            service.DoBackup(args);

            Console.WriteLine("Backups in " + service.GetContainerName() + ", newest first:");
            var backups = service.GetBlobs().OrderByDescending(b => b.BackupDate).ToList();
            foreach (var backup in backups)
            {
                Console.WriteLine($"  {backup.BackupDate:yyyy-MM-dd HH:mm:ss}  {backup.Size,10} bytes  {backup.Name}");
            }
            string restored = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "restored", backups[0].Name);
            Directory.CreateDirectory(Path.GetDirectoryName(restored));
            service.DoRestore(backups[0].Name, restored);
            Console.WriteLine("Restored " + backups[0].Name + " to " + restored);
            return 0;
        }
    }
}
