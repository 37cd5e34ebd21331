/*
 * Splits a storage connection string into key-value pairs and reads the account key from them,
 * throwing when there is no AccountKey entry.
 */
using System;
using System.Collections.Generic;

namespace Syrenor.Zaldevex.Azure.Helpers
{
    public static class StorageHelper
    {
        public static string GetKeyFromConnectionString(string connectionString)
        {
            if (ParseConnectionString(connectionString).TryGetValue("AccountKey", out var key))
                return key;

            throw new Exception("Account Key Not found in connection string");
        }

        public static Dictionary<string, string> ParseConnectionString(string connectionString)
        {
            var dict = new Dictionary<string, string>();
            foreach (var nvp in connectionString.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Splitting only at the first '=' keeps values that contain '=' intact, such as
                // base64 key padding; a later duplicate key overwrites an earlier one.
                var chunks = nvp.Split(new[] { '=' }, 2);
                if (chunks.Length == 2)
                    dict[chunks[0]] = chunks[1];
            }
            return dict;
        }
    }
}
