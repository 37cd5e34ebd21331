/*
 * Declares user account administration. It creates accounts with a password and role, removes
 * them, adds and removes roles, resets passwords and grants permissions.
 */
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Facade
{
    public interface IUserAccountManager
    {
        IEnumerable<UserAccount> GetAll();

        /// <summary>
        /// Takes the initial role name along with the username and password.
        /// </summary>
        void Create(string username, string password, string rolename);

        void Remove(string username);

        void AddToRole(string username, string rolename);

        void RemoveFromRole(string username, string rolename);

        IEnumerable<UserRole> GetAllRoles();

        void ResetPassword(string username, string newPassword);

        void GrantPermissions();

        bool UserExists(string username);
    }
}
