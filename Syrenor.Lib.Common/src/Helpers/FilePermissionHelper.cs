/*
 * Checks files before use. Readability here means only that the file exists, and writability is
 * tested by actually creating and deleting a small file beside it.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using NLog.Fluent;
using System;
using System.IO;

namespace Syrenor.Lib.Common.Helpers
{
    public class FilePermissionHelper
    {
        public FilePermissionHelper()
        {
        }

        public static bool IsReadable(string filePath)
        {
            bool result = File.Exists(filePath);
            return result;
        }

        /// <summary>
        /// A missing file is reported as not writeable. For an existing file, the test shows
        /// whether its directory accepts a new file, not whether the file itself can be written.
        /// Any exception from creating or deleting the probe file is logged through NLog and gives
        /// false.
        /// </summary>
        public static bool IsWriteable(string filePath)
        {
            bool result;
            bool flag = !File.Exists(filePath);
            if (flag)
            {
                result = false;
            }
            else
            {
                string str = Path.Combine(Path.GetDirectoryName(filePath), "testingfilepermission.txt");
                try
                {
                    FileStream fileStream = File.Create(str);
                    fileStream.Close();
                    File.Delete(str);
                }
                catch (Exception)
                {
                    NLog.Fluent.Log.Error().Message(string.Format("Access to '{0}' failed", str)).Write();
                    return false;
                }

                result = true;
            }

            return result;
        }
    }
}
