/*
 * Declares user record handling by username: lookup, change detection, create, update and delete.
 * It also exposes all roles and allowed roles, and extra per-user data saved through UserExtra.
 */
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Facade
{
    public interface IUserManager
    {
        UserAccount GetUser(string username);

        IEnumerable<UserAccountViewModel> GetAll();

        bool Exists(string username);

        /// <summary>
        /// Takes the edited account and returns a bool, so a caller can skip Update when it is
        /// false.
        /// </summary>
        bool HasChanges(UserAccount userAccount);

        void Update(UserAccount userAccount);

        void Create(UserAccount row);

        void Delete(string username);


        IEnumerable<UserRole> GetAllRoles();

        IEnumerable<UserRole> GetAllowedRoles();

        UserExtra GetUserExtra(string username);

        void SaveUserExtra(UserExtra userExtra);
    }
}
