/*
 * Sets and reads the security principal of the calling thread. CreateCurrentPrincipal wraps a
 * ZaldevexIdentity in a GenericPrincipal that holds the given role strings, and stores it in
 * Thread.CurrentPrincipal. Every other method reads whatever principal is current on that thread.
 * Role checks pass the Role member's name as a string, so the role strings given at creation must
 * use those names, for example "Librarians" and not "Librarian". GetUserName returns a barcode in
 * place of the name when one is present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using Syrenor.Zaldevex.Common.Infrastructure;

namespace Syrenor.Zaldevex.Common.Helpers
{
    public class UserHelper
    {
        /// <summary>
        /// This value becomes the identity's AuthenticationType when isWindowsAuthentication is
        /// true; otherwise "Sql" is used.
        /// </summary>
        public const string WindowsAuthenticationType = "NTLM";
        public const string SqlAuthenticationType = "Sql";
        /// <summary>
        /// The where clause that finds a user's row by the Username parameter.
        /// </summary>
        public const string GET_QUERY = "Username = @Username";

        /// <summary>
        /// Passes string.Empty as the barcode, so GetUserName returns userName for this principal.
        /// </summary>
        public static void CreateCurrentPrincipal(string userName, string[] roles, bool isWindowsAuthentication, string password)
        {
            // The identity is always marked as authenticated, whatever the password holds.
            var identity = new ZaldevexIdentity(userName,(isWindowsAuthentication == true ? WindowsAuthenticationType : SqlAuthenticationType), true, password, string.Empty);
            var principal = new GenericPrincipal(identity, roles);
            Thread.CurrentPrincipal = principal;
        }

        /// <summary>
        /// A non-empty barcode makes GetUserName return the barcode instead of userName.
        /// </summary>
        public static void CreateCurrentPrincipal(string userName, string[] roles, bool isWindowsAuthentication, string password, string barcode)
        {
            var identity = new ZaldevexIdentity(userName, (isWindowsAuthentication == true ? WindowsAuthenticationType : SqlAuthenticationType), true, password, barcode);
            var principal = new GenericPrincipal(identity, roles);
            Thread.CurrentPrincipal = principal;
        }


        public static string GetUserName()
        {
            string userName;
            bool isAuthenticationIdentity = Thread.CurrentPrincipal.Identity is ZaldevexIdentity;
            // The barcode is used only for an ZaldevexIdentity with a non-empty barcode. Any
            // other identity uses its Name.
            bool isCodeOnly = isAuthenticationIdentity && !string.IsNullOrEmpty(((ZaldevexIdentity)(Thread.CurrentPrincipal.Identity)).Barcode);

            if (isCodeOnly)
            {
                userName = ((ZaldevexIdentity)(Thread.CurrentPrincipal.Identity)).Barcode;
            }
            else
            {
                userName = Thread.CurrentPrincipal.Identity.Name;
            }

            if (string.IsNullOrEmpty(userName))
            {
                userName = "<Unknown>";
            }

            // An empty name, or one that is literally "<Unknown>", is replaced by the Windows
            // account name of the running process. The placeholder therefore only marks the case
            // and is not returned.
            string userNameStripped = userName == "<Unknown>" ? WindowsIdentity.GetCurrent().Name : userName;

            return userNameStripped;
        }

        public static bool IsInRole(Enum role)
        {
            var current = Thread.CurrentPrincipal;
            // ToString gives the member name, for example Role.Teachers gives "Teachers". Any enum
            // is accepted, not only Role.
            bool result = current.IsInRole(role.ToString());
            return result;
        }

        public static bool IsPupil()
        {
            bool result = IsInRole(Role.Pupil);
            return result;
        }

        public static bool IsLibrarian()
        {
            bool result = IsInRole(Role.Librarians);
            return result;
        }

        public static bool IsTeacher()
        {
            bool result = IsInRole(Role.Teachers);
            return result;
        }

        public static bool IsSysAdmin()
        {
            bool result = IsInRole(Role.SysAdmin);
            return result;
        }

        public static bool IsPupilOrTeacher()
        {
            bool result = IsPupil() || IsTeacher();
            return result;
        }

        public static bool IsTeacherOrSysAdmin()
        {
            bool result = IsTeacher() || IsSysAdmin();
            return result;
        }

        /// <summary>
        /// Roles are cumulative. A SysAdmin gets all three, in the order Librarians, Teachers,
        /// SysAdmin. A teacher gets Librarians and Teachers, and a librarian gets only Librarians.
        /// A pupil, or a user with none of these roles, gets an empty array, and Pupil is never
        /// listed.
        /// </summary>
        public static string[] GetAllowedRoles()
        {
            List<string> roles = new List<string>();

            if (IsInRole(Role.Librarians) || IsInRole(Role.Teachers) || IsInRole(Role.SysAdmin))
            {
                roles.Add(Role.Librarians.ToString());
            }

            if (IsInRole(Role.Teachers) || IsInRole(Role.SysAdmin))
            {
                roles.Add(Role.Teachers.ToString());
            }

            if (IsInRole(Role.SysAdmin))
            {
                roles.Add(Role.SysAdmin.ToString());
            }

            return roles.ToArray();
        }

        /// <summary>
        /// The highest role held picks the list, with the same ladder as GetAllowedRoles. For
        /// example, a teacher gets true for "Teachers" and false for "SysAdmin". Contains compares
        /// the strings case-sensitively. A user with no staff role gets false for every name.
        /// </summary>
        public static bool IsRoleAllowed(string roleName)
        {
            string[] allowedRoles = new string[0];

            if (IsInRole(Role.SysAdmin))
            {
                allowedRoles = new[] { Role.SysAdmin.ToString(), Role.Teachers.ToString(), Role.Librarians.ToString() };
            }
            else if (IsInRole(Role.Teachers))
            {
                allowedRoles = new[] { Role.Teachers.ToString(), Role.Librarians.ToString() };
            }
            else if (IsInRole(Role.Librarians))
            {
                allowedRoles = new[] { Role.Librarians.ToString() };
            }

            bool result = allowedRoles.ToList().Contains(roleName);
            return result;
        }

    }
}
