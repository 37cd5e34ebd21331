/*
 * Manages database user accounts and roles over an ODBC connection. It reads from the sysUsers and
 * systems tables and issues CREATE/ALTER/DROP USER, CREATE/DROP ROLE and GRANT/REVOKE statements.
 * Lookups use parameterized queries with positional '?' markers. DDL statements cannot bind
 * identifiers, so names and passwords are spliced into the text only after passing the regex
 * checks in ToSafeIdentifier and ToSafePassword. The shared _accountSql subquery limits the
 * account and role listings to externally accessible profiles, and the existence checks reuse the
 * single-row lookups.
 */
using Syrenor.Zaldevex.Data.OleDb.Base;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;

using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Text.RegularExpressions;

namespace Syrenor.Zaldevex.Data.OleDb;

public class UserAccountRepository(OdbcConnection connection)
    : BaseOdbcRepository(connection), IUserAccountRepository
{   
    /// <summary>
    /// Subquery of profiles that do not start with '/' and have External_Access_Allowed = 1. It is
    /// inlined into GetAll, Get and GetAllRoles, so changing it narrows or widens all three at
    /// once.
    /// </summary>
    private string _accountSql = "SELECT USER_PROFILE FROM systems WHERE USER_PROFILE NOT LIKE '/%' and External_Access_Allowed = 1";

    public IEnumerable<UserAccount> GetAll()
    {
        string sql = "SELECT User_ID, User_Desc FROM sysUsers " +
                     $"WHERE User_ID IN ({_accountSql}) " +
                     "ORDER BY 1";

        List<UserAccount> list = [];
        using (OdbcCommand cmd = this.CreateOdbcCommand(sql))
        {
            OdbcDataReader rdr = cmd.ExecuteReader();

            while (rdr.Read())
            {
                // The direct casts throw InvalidCastException if User_ID or User_Desc is NULL in
                // any returned row.
                list.Add(new UserAccount
                {
                    Name = (string)rdr["User_ID"],
                    RoleName = (string)rdr["User_Desc"]
                });
            }
            rdr.Close();
        }

        return list;
    }

    public UserAccount? Get(string username)
    {
        // Uses the same filter as GetAll, so an existing user whose profile is not externally
        // accessible yields null.
        string sql = "SELECT User_ID, User_Desc FROM sysUsers " +
                     $"WHERE User_ID IN ({_accountSql}) " +
                     "AND User_ID = ?";

        UserAccount? userAccount = null;

        using (OdbcCommand cmd = this.CreateOdbcCommand(sql))
        {
            // ODBC binds by position to the '?' marker; the parameter name is not matched against
            // the SQL text.
            cmd.Parameters.AddWithValue("@Username", username);

            OdbcDataReader rdr = cmd.ExecuteReader();
            // Only the first row is read; any further matching rows are ignored.
            if (rdr.Read())
            {
                userAccount = new UserAccount
                {
                    Name = (string)rdr["User_ID"],
                    RoleName = (string)rdr["User_Desc"]
                };
            }
            rdr.Close();
        }

        return userAccount;
    }

    public void Create(string username, string password)
    {
        // CREATE USER cannot take bound parameters, so both values are validated and concatenated.
        // An invalid value throws ArgumentException before any command is created.
        string sql = $"CREATE USER {ToSafeIdentifier(username)} IDENTIFIED BY {ToSafePassword(password)}";
        using (OdbcCommand cmd = this.CreateOdbcCommand(sql))
        {
            cmd.ExecuteNonQuery();
        }
    }

    public void Update(UserAccount userAccount)
    {
        // Runs two separate commands: the password reset first, then a role grant that adds to any
        // roles already held rather than replacing them.
        ResetPassword(userAccount.Name, userAccount.Password);
        AddToRole(userAccount.Name, userAccount.RoleName);
    }

    public void Remove(string username)
    {
        string sql = $"DROP USER {ToSafeIdentifier(username)}";

        using (OdbcCommand cmd = this.CreateOdbcCommand(sql))
        {
            cmd.ExecuteNonQuery();
        }
    }

    public void AddToRole(string username, string rolename)
    {
        // In GRANT role TO user the role comes first; both names pass the identifier check.
        string sql = $"GRANT {ToSafeIdentifier(rolename)} TO {ToSafeIdentifier(username)}";
        using (OdbcCommand cmd = this.CreateOdbcCommand(sql))
        {
            cmd.ExecuteNonQuery();
        }
    }

    public void RemoveFromRole(string username, string rolename)
    {
        string sql = $"REVOKE {ToSafeIdentifier(rolename)} FROM {ToSafeIdentifier(username)}";

        using (OdbcCommand cmd = this.CreateOdbcCommand(sql))
        {
            cmd.ExecuteNonQuery();
        }
    }

    public IEnumerable<UserRole> GetAllRoles()
    {
        // GROUP BY collapses repeated profiles so each role appears once, sorted by name.
        string sql = "SELECT USER_Profile " +
                     $"FROM systems WHERE USER_PROFILE IN ({_accountSql}) "+
                     "GROUP BY USER_Profile " +
                     "ORDER BY 1";

        List<UserRole> list = [];

        using (OdbcCommand cmd = this.CreateOdbcCommand(sql))
        {
            OdbcDataReader rdr = cmd.ExecuteReader();

            while (rdr.Read())
            {
                list.Add(new UserRole
                {
                    Name = (string)rdr["USER_Profile"]
                });
            }

            rdr.Close();
        }

        return list;
    }

    public UserRole? GetRole(string rolename)
    {
        // Unlike GetAllRoles, this query has no _accountSql filter, so any profile in systems
        // counts, including ones starting with '/'.
        string sql = 
            "SELECT USER_Profile " +
            "FROM   systems " +
            "WHERE  USER_PROFILE = ?";

        UserRole? userRole = null;

        using (OdbcCommand cmd = this.CreateOdbcCommand(sql))
        {
            cmd.Parameters.AddWithValue("@RoleName", rolename);

            OdbcDataReader rdr = cmd.ExecuteReader();

            if (rdr.Read())
            {
                userRole = new UserRole
                {
                    Name = (string)rdr["USER_Profile"]
                };
            }

            rdr.Close();
        }

        return userRole;
    }

    public void ResetPassword(string username, string newPassword)
    {
        string sql = $"ALTER USER {ToSafeIdentifier(username)} IDENTIFIED BY {ToSafePassword(newPassword)}";

        using (OdbcCommand cmd = this.CreateOdbcCommand(sql))
        {
            cmd.ExecuteNonQuery();
        }
    }
    public void GrantPermissions()
    {
        // Grants go to public rather than to a named user and run as separate statements in order.
        string[] sqlCommands = [
            "GRANT CONNECT TO public",
            "GRANT RESOURCE TO public"
        ];

        foreach (string sql in sqlCommands)
        {
            using (OdbcCommand cmd = this.CreateOdbcCommand(sql))
            {
                cmd.ExecuteNonQuery();
            }
        }
    }

    public void CreateRole(string rolename)
    {
        string sql = "CREATE ROLE " + ToSafeIdentifier(rolename);
        using (OdbcCommand cmd = this.CreateOdbcCommand(sql))
        {
            cmd.ExecuteNonQuery();
        }
    }

    public void DropRole(string rolename)
    {
        string sql = "DROP ROLE " + ToSafeIdentifier(rolename);
        using (OdbcCommand cmd = this.CreateOdbcCommand(sql))
        {
            cmd.ExecuteNonQuery();
        }
    }

    public bool RoleExists(string rolename)
    {
        // RoleExists inherits GetRole's unfiltered match, while UserExists inherits Get's
        // external-access filter.
        UserRole? userRole = this.GetRole(rolename);
        bool exists = userRole != null;

        return exists;
    }

    public bool UserExists(string username)
    {
        UserAccount? userAccount = this.Get(username);
        bool exists = userAccount != null;

        return exists;
    }

    private static string ToSafeIdentifier(string name)
    {
        // Accepts only letters, digits, underscore, $, # and @; for example, app_user1 passes and
        // "app user" throws. Null or empty input skips the check and is returned as is.
        if (!string.IsNullOrEmpty(name) && !Regex.IsMatch(name, "^[A-Za-z0-9_$#@]+$"))
            throw new ArgumentException("Invalid identifier.", nameof(name));

        return name;
    }

    private static string ToSafePassword(string password)
    {
        // Accepts either a double-quoted string with no inner quotes, such as "p w!", or the
        // identifier character set; p"w is rejected. Null or empty input skips the check.
        if (!string.IsNullOrEmpty(password) && !Regex.IsMatch(password, "^(\"[^\"]*\"|[A-Za-z0-9_$#@]+)$"))
            throw new ArgumentException("Invalid password.", nameof(password));

        return password;
    }
}
