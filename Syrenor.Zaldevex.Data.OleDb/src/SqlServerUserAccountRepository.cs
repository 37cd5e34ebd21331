/*
 * Lists database users and their roles on a SQL Server database through ODBC by querying the
 * catalog views sys.database_role_members and sys.database_principals. GetAll builds the full list
 * of user and role pairs. Get and UserExists each rerun GetAll and search that list by name, so
 * every lookup costs a full query.
 */
namespace Syrenor.Zaldevex.Data.OleDb
{
    using System.Collections.Generic;
    using System.Data.Odbc;
    using System.Linq;

    using Syrenor.Zaldevex.Data.OleDb.Base;
    using Syrenor.Zaldevex.Interfaces.Data;
    using Syrenor.Zaldevex.Model;

    public class SqlServerUserAccountRepository : BaseOdbcRepository, IUserAccountRepository
    {
        public SqlServerUserAccountRepository(OdbcConnection connection)
            : base(connection)
        {
        }

        public IEnumerable<UserAccount> GetAll()
        {
            // The principals view is joined twice: dp supplies the member's name and dpm the
            // role's name. Each row is therefore one membership, a user holding two roles comes
            // back twice, and a user with no role membership does not appear at all.
            var sql =
                @"select dp.name, dpm.name from sys.database_role_members drm
join sys.database_principals dp on dp.principal_id = drm.member_principal_id
join sys.database_principals dpm on dpm.principal_id = drm.role_principal_id";

            var userAccounts = new List<UserAccount>();

            using (var cmd = CreateOdbcCommand(sql))
            {
                var reader = cmd.ExecuteReader();
                // Rows for the db_owner role are skipped, so a user whose only role is db_owner is
                // left out of the list entirely.
                while (reader.Read())
                {
                    // Never return dbo - have to exclude this!
                    if ((string)reader[1] == "db_owner")
                        continue;

                    userAccounts.Add(new UserAccount { Name = (string)reader[0], RoleName = (string)reader[1] });
                }

                reader.Close();
            }

            return userAccounts;
        }

        /// <summary>
        /// GetAll returns one entry per role, so for a user holding more than one listed role the
        /// first matching entry is returned. It returns null when the user is not found.
        /// </summary>
        public UserAccount Get(string username)
        {
            var allUserAccounts = GetAll();
            var userAccount = allUserAccounts.FirstOrDefault(u => u.Name == username);
            return userAccount;
        }

        public void Create(string username, string password)
        {
            throw new System.NotImplementedException();
        }

        public void Update(UserAccount userAccount)
        {
            throw new System.NotImplementedException();
        }

        public void Remove(string username)
        {
            throw new System.NotImplementedException();
        }

        public void AddToRole(string username, string rolename)
        {
            throw new System.NotImplementedException();
        }

        public void RemoveFromRole(string username, string rolename)
        {
            throw new System.NotImplementedException();
        }

        public IEnumerable<UserRole> GetAllRoles()
        {
            throw new System.NotImplementedException();
        }

        public UserRole GetRole(string rolename)
        {
            throw new System.NotImplementedException();
        }

        public void ResetPassword(string username, string newPassword)
        {
            throw new System.NotImplementedException();
        }

        public void GrantPermissions()
        {
            throw new System.NotImplementedException();
        }

        public void CreateRole(string rolename)
        {
            throw new System.NotImplementedException();
        }

        public void DropRole(string rolename)
        {
            throw new System.NotImplementedException();
        }

        public bool RoleExists(string rolename)
        {
            throw new System.NotImplementedException();
        }

        public bool UserExists(string username)
        {
            // Reruns the full membership query on each call and compares names with ordinal,
            // case-sensitive string equality. A user whose only role is db_owner, or who has no
            // role, is reported as not existing.
            var allUserAccounts = GetAll();
            var any = allUserAccounts.Any(u => u.Name == username);
            return any;
        }
    }
}
