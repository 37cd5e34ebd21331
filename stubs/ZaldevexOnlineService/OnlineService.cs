// A stand-in for the vendor's online service behind IZaldevexOnlineService: it signs in the one
// customer its settings name, answers every licence question false, always, and issues container
// tokens for that customer's backups on the blob storage its settings name.
using System;
using System.Configuration;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;
using System.Threading.Tasks;
using Azure.Storage.Blobs;
using Azure.Storage.Sas;
using Syrenor.Zaldevex.Azure.Helpers;
using Syrenor.Zaldevex.Azure.Models;
using ZaldevexBackup.ZaldevexOnlineService;

namespace ZaldevexOnlineService
{
    public class OnlineService : IZaldevexOnlineService
    {
        private static string Setting(string name)
        {
            return ConfigurationManager.AppSettings[name];
        }

        /// <summary>
        /// No customer signs in under other credentials: the answer is then null.
        /// </summary>
        public Customer GetCustomer()
        {
            if (!CredentialsMatch())
            {
                return null;
            }
            return new Customer
            {
                CustomerName = Setting("CustomerName"),
                BackupContainerGuid = Guid.Parse(Setting("BackupContainerGuid")),
                HasAutomatedBackup = false
            };
        }

        public Task<Customer> GetCustomerAsync()
        {
            return Task.FromResult(GetCustomer());
        }

        public bool HasZaldevexOnline()
        {
            CheckCredentials();
            return false;
        }

        public Task<bool> HasZaldevexOnlineAsync()
        {
            return Task.FromResult(HasZaldevexOnline());
        }

        public bool HasAutomatedBackup()
        {
            CheckCredentials();
            return false;
        }

        public Task<bool> HasAutomatedBackupAsync()
        {
            return Task.FromResult(HasAutomatedBackup());
        }

        public bool HasSoftwareAssurance()
        {
            CheckCredentials();
            return false;
        }

        public Task<bool> HasSoftwareAssuranceAsync()
        {
            return Task.FromResult(HasSoftwareAssurance());
        }

        /// <summary>
        /// A read, list, create and write token for the customer's container, made when missing;
        /// the client appends the container name to SasBlobUri.
        /// </summary>
        public SasData GetSasData()
        {
            CheckCredentials();
            var customer = GetCustomer();
            var service = new BlobServiceClient(Setting("StorageConnectionString"));
            var container = service.GetBlobContainerClient(BackupHelper.GetContainerName(customer.CustomerName, customer.BackupContainerGuid.Value));
            container.CreateIfNotExists();
            var permissions = BlobContainerSasPermissions.Read | BlobContainerSasPermissions.List |
                BlobContainerSasPermissions.Create | BlobContainerSasPermissions.Write;
            var sasUri = container.GenerateSasUri(permissions, DateTimeOffset.UtcNow.AddHours(8));
            return new SasData
            {
                SasToken = sasUri.Query.TrimStart('?'),
                SasBlobUri = service.Uri.AbsoluteUri.TrimEnd('/') + "/"
            };
        }

        public Task<SasData> GetSasDataAsync()
        {
            return Task.FromResult(GetSasData());
        }

        public void UpdateCustomer(CustomerUpdate customerUpdate)
        {
            throw new FaultException("UpdateCustomer is not offered by this stand-in.");
        }

        public Task UpdateCustomerAsync(CustomerUpdate customerUpdate)
        {
            return Task.Run(() => UpdateCustomer(customerUpdate));
        }

        /// <summary>
        /// The HTTP basic credentials of the request must be the user name and serial number of
        /// the settings.
        /// </summary>
        private static void CheckCredentials()
        {
            if (!CredentialsMatch())
            {
                throw new FaultException("Authentication Error");
            }
        }

        private static bool CredentialsMatch()
        {
            var request = (HttpRequestMessageProperty)OperationContext.Current.IncomingMessageProperties[HttpRequestMessageProperty.Name];
            var authorization = request.Headers["Authorization"];
            var expected = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(Setting("UserName") + ":" + Setting("SerialNumber")));
            return authorization == expected;
        }
    }
}
