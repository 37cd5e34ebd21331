/*
 * Declares account and role administration: reading, creating, updating and removing accounts,
 * changing role membership, creating and dropping roles, resetting passwords and testing
 * existence.
 */
using Syrenor.Zaldevex.Model;
using System.Collections.Generic;

namespace Syrenor.Zaldevex.Interfaces.Data
{
    public interface IUserAccountRepository : IRepositoryOdbc
    {
        IEnumerable<UserAccount> GetAll();

        UserAccount Get(string username);

        /// <summary>
        /// Create takes the password as a string alongside the username, and Get, Remove and the
        /// role methods find the account by that same username string.
        /// </summary>
        void Create(string username, string password);

        /// <summary>
        /// Gives the account the password and role it holds.
        /// </summary>
        void Update(UserAccount userAccount);

        void Remove(string username);

        void AddToRole(string username, string rolename);

        void RemoveFromRole(string username, string rolename);

        IEnumerable<UserRole> GetAllRoles();

        UserRole GetRole(string rolename);

        void ResetPassword(string username, string newPassword);

        void GrantPermissions();

        void CreateRole(string rolename);

        void DropRole(string rolename);

        bool RoleExists(string rolename);

        bool UserExists(string username);
    }
}
