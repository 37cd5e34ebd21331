/*
 * Logs the current Windows user off by enabling a privilege on the process token and then calling
 * ExitWindowsEx. LogOffWindows runs GiveShutdownPrivilege first, which opens the process token,
 * resolves a privilege name to a LUID and enables it. Each checked Win32 call that returns zero
 * raises a Win32Exception carrying the last error code.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Syrenor.Zaldevex.Common.Helpers
{
    /// <summary>
    /// Provides methods to log off the current user.
    /// </summary>
    public class WindowsShutdownHelper
    {
        /// <summary>
        /// SetLastError = true on these imports lets Marshal.GetLastWin32Error report the failing
        /// call's own error code.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        private static extern int ExitWindowsEx(uint uFlags, uint dwReason);
        [DllImport("kernel32.dll")]
        internal static extern IntPtr GetCurrentProcess();
        [DllImport("advapi32.dll", SetLastError = true)]
        internal static extern int OpenProcessToken(IntPtr ProcessHandle, int DesiredAccess, ref IntPtr TokenHandle);
        [DllImport("advapi32.dll", SetLastError = true)]
        internal static extern int LookupPrivilegeValue(string lpSystemName, string lpName, ref long lpLuid);
        [DllImport("advapi32.dll", SetLastError = true)]
        internal static extern int AdjustTokenPrivileges(IntPtr TokenHandle, bool DisableAllPrivileges, ref TokenPrivileges NewState, int bufferLength, IntPtr PreviousState, IntPtr ReturnLength);


        /// <summary>
        /// Logs off the current user.
        /// </summary>
        /// <exception cref="Win32Exception"></exception>
        public static void LogOffWindows()
        {
            GiveShutdownPrivilege();
            int hr = ExitWindowsEx(4 /* EWX_LOGOFF | EWX_FORCE */, 0x80000000 /* SHTDN_REASON_FLAG_PLANNED */);
            // ExitWindowsEx returns nonzero when the request was started and zero on failure.
            if (hr == 0)
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }
        }


        /// <summary>
        /// Gives the current user the "Shutdown" privilege.
        /// </summary>
        /// <exception cref="Win32Exception"></exception>
        private static void GiveShutdownPrivilege()
        {
            var currentProcess = GetCurrentProcess();

            const int TOKEN_ADJUST_PRIVILEGES = 32;
            const int TOKEN_QUERY = 8;
            const int SE_PRIVILEGE_ENABLED = 2;
            var tokenHandle = IntPtr.Zero;
            // The requested access is 32 | 8 = 40, enough to both read and change the token's
            // privileges.
            int hr = OpenProcessToken(
                currentProcess, TOKEN_ADJUST_PRIVILEGES | TOKEN_QUERY,
                ref tokenHandle);
            if (hr == 0)
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }

            // A count of 1 means the structure carries exactly one LUID-and-attributes entry,
            // enabled by attribute value 2.
            var token_privs = new TokenPrivileges
            {
                PrivilegeCount = 1,
                Luid = 0,
                Attributes = SE_PRIVILEGE_ENABLED
            };
            // The looked-up LUID is written straight into token_privs.Luid through the ref
            // argument, so the structure is ready for the adjust call.
            hr = LookupPrivilegeValue(null, ConfigCache.bc(-63385196), ref token_privs.Luid);
            if (hr == 0)
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }

            // Passing zero length and null pointers means the previous privilege state is not
            // returned.
            hr = AdjustTokenPrivileges(
                tokenHandle, false, ref token_privs, 0, IntPtr.Zero, IntPtr.Zero);
            if (hr == 0)
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }
        }


        /// <summary>
        /// Pack = 1 keeps the three fields back to back with no padding between them.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct TokenPrivileges
        {
            public int PrivilegeCount;
            public long Luid;
            public int Attributes;
        }
    }
}
