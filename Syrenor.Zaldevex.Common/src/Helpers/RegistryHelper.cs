/*
 * Keeps per-user string values under HKEY_CURRENT_USER\Software\Torvelin\Zaldevex and reads the
 * .NET Framework 4.x release number from HKEY_LOCAL_MACHINE. The per-user methods all start from
 * the shared Registry root, and DeleteSubKey takes a path relative to that root rather than to the
 * app subkey. Failures in the per-user methods are logged and rethrown, while GetDotNetVersion
 * logs and returns null.
 */
using System;
using Microsoft.Win32;

namespace Syrenor.Zaldevex.Common.Helpers
{
    public class RegistryHelper
    {
        public const string CurrentThemeKey = "Current Theme";
        public const string DemoDataRefreshed = "Demo Data Refreshed";

        /// <summary>
        /// This is the shared root, and every per-user method opens or deletes subkeys relative to
        /// it.
        /// </summary>
        private static readonly RegistryKey Registry = Microsoft.Win32.Registry.CurrentUser;

        public static string ReadKey(string keyName)
        {
            var software = Registry;

            var read = software.OpenSubKey(@"Software\Torvelin\Zaldevex");

            // A missing subkey gives null, but a missing value gives an empty string, since
            // Convert.ToString maps a null object to empty.
            if (read == null)
            {
                return null;
            }

            try
            {
                return Convert.ToString(read.GetValue(keyName));
            }
            catch (Exception e)
            {
                LoggingHelper.FileException(e, @"Exception occurred reading registry key ""\HKEY_CURRENT_USER\Software\Torvelin\" +
                                               keyName + "Zaldevex\"");
                throw;
            }
        }

        public static bool WriteKey(string keyName, string value)
        {
            try
            {
                var software = Registry;

                // CreateSubKey creates the subkey if it is absent and opens it writable, so the
                // method returns true or throws, never false.
                var parentSubKey = software.CreateSubKey(@"Software\Torvelin\Zaldevex");
                parentSubKey.SetValue(keyName, value);
                return true;
            }
            catch (Exception e)
            {
                LoggingHelper.FileException(e,
                    @"Exception occurred writing registry key ""\HKEY_CURRENT_USER\Software\Torvelin\" + keyName + @"\""");

                throw;
            }
        }

        public static void DeleteValue(string keyName)
        {
            try
            {
                var software = Registry;

                // The subkey is opened writable so a value can be deleted; an absent subkey makes
                // this a no-op, but an absent value throws.
                var parentSubKey = software.OpenSubKey(@"Software\Torvelin\Zaldevex", true);

                parentSubKey?.DeleteValue(keyName);
            }
            catch (Exception e)
            {
                LoggingHelper.FileException(e, @"Exception occurred deleting registry key ""\HKEY_CURRENT_USER\Software\Torvelin\" +
                                               keyName + @"\""");

                throw;
            }
        }

        public static void DeleteSubKey(string keyName)
        {
            try
            {
                var software = Registry;

                // This removes the whole tree under this path, and a missing key throws.
                software.DeleteSubKeyTree(keyName);
            }
            catch (Exception e)
            {
                LoggingHelper.FileException(e,
                    @"Exception occurred deleting registry key ""\HKEY_CURRENT_USER\Software\Torvelin\" + keyName + @"\""");

                throw;
            }
        }

        public static int? GetDotNetVersion()
        {
            RegistryKey registryKey;
            try
            {
                registryKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full\");
                if (registryKey == null)
                {
                    return null;
                }

                // A missing value casts to null, and a non-integer value throws
                // InvalidCastException, which is caught below.
                int? releaseKey = (int?)registryKey.GetValue("Release");
                registryKey.Close();
                return releaseKey;
            }
            catch (Exception e)
            {
                LoggingHelper.FileException(e, @"Exception occurred getting .Net version");
                // This also covers denied access to HKEY_LOCAL_MACHINE, so callers see null rather
                // than an exception.
                return null;
            }
        }
    }
}
