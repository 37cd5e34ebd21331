/*
 * Builds a backup container name from a customer name and a GUID, in lowercase, with at most three
 * name words placed before the GUID.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace Syrenor.Zaldevex.Azure.Helpers
{
    public class BackupHelper
    {
        public static string GetContainerName(string customerName, Guid backupContainerGuid)
        {
            var regex = new Regex("[^a-zA-Z0-9 -]");
            customerName = regex.Replace(customerName, "").ToLower();

            // Example: "Green Hill School Board" gives "green-hill-school-", because the fourth
            // word is dropped and each kept word gets a trailing hyphen.
            var containerName = customerName.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Take(3).Aggregate("", (current, word) => current + word + "-");

            if (containerName.Length > 25)
            {
                containerName = containerName.Substring(0, 25);
            }

            containerName += backupContainerGuid.ToString();
            return containerName;
        }
    }
}
