/*
 * Builds OLE DB connection strings, and unopened connections from them, for either SQL Server or
 * an Access database, as SchoolLibraryConfig selects. The parameterless GetConnectionString takes
 * the credentials from the current thread principal and passes them to the overload, which picks
 * the provider and the target. CreateConnection only wraps that string in a new OleDbConnection,
 * so the caller must open and dispose it.
 */
using System.Data.OleDb;
using System.Security.Principal;
using System.Threading;
using Syrenor.Zaldevex.Common.Config;
using Syrenor.Zaldevex.Common.Infrastructure;

namespace Syrenor.Zaldevex.Data.OleDb.Helpers
{
    public class ConnectionHelper
    {        
        public ConnectionHelper()
        {
        }

        public static OleDbConnection CreateConnection()
        {
            return new OleDbConnection(GetConnectionString());
        }


        /// <summary>
        /// Uses the credentials of the current thread's ZaldevexIdentity when there is one.
        /// Otherwise it connects as the default "Admin" account.
        /// </summary>
        public static string GetConnectionString()
        {
            // The as cast gives null for any other identity type, and that case falls through to
            // the Admin account.
            var currentIdentity = Thread.CurrentPrincipal.Identity as ZaldevexIdentity;

            if (currentIdentity != null)
            {
                return GetConnectionString(currentIdentity.Name, currentIdentity.Password);
            }

            return GetConnectionString("Admin", string.Empty);
        }

        public static string GetConnectionString(string userName, string password)
        {
            // For SQL Server, DataSource is the server name and Initial Catalog is the database.
            // For Access, DatabaseName is used as the data source and WorkgroupName as the
            // workgroup system database. In both branches, PersistSecurityInfo keeps the password
            // in ConnectionString after the connection opens.
            if (SchoolLibraryConfig.Instance.IsDatabaseTypeSqlServer())
            {    
                var builderSql = new OleDbConnectionStringBuilder()
                {
                    ["User ID"] = userName,
                    ["Password"] = password,
                    PersistSecurityInfo = true,
                    Provider = "MSOLEDBSQL",
                    DataSource = SchoolLibraryConfig.Instance.ServerName,
                    ["Initial Catalog"] = SchoolLibraryConfig.Instance.DatabaseName
                };
                 
                return builderSql.ConnectionString;
            }

            var builder = new OleDbConnectionStringBuilder()
            {
                ["User ID"] = userName,
                ["Password"] = password,
                PersistSecurityInfo = true,
                Provider = "Microsoft.ACE.OLEDB.12.0",
                DataSource = SchoolLibraryConfig.Instance.DatabaseName,
                ["Jet OLEDB:System database"] = SchoolLibraryConfig.Instance.WorkgroupName
            };

            return builder.ConnectionString;
        }
    }
}
