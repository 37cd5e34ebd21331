/*
 * Builds ODBC connection strings, and unopened connections from them, for the same SQL Server or
 * Access targets that SchoolLibraryConfig selects for the OLE DB helper. The parameterless
 * GetConnectionString takes the user from the thread principal and passes the credentials to the
 * overload, which chooses the driver and the keys. CreateConnection only wraps the resulting
 * string, so the caller opens and disposes the connection.
 */
using System.Data.Odbc;
using System.Security.Principal;
using System.Threading;
using Syrenor.Zaldevex.Common.Config;
using Syrenor.Zaldevex.Common.Infrastructure;

namespace Syrenor.Zaldevex.Data.OleDb.Helpers
{
    public class OdbcConnectionHelper
    {
        public OdbcConnectionHelper()
        {
        }

        public static OdbcConnection CreateConnection()
        {
            return new OdbcConnection(GetConnectionString());
        }


        /// <summary>
        /// Uses the same rule as the OLE DB helper: the current ZaldevexIdentity if present, else
        /// the default "Admin" account.
        /// </summary>
        public static string GetConnectionString()
        {
            var currentIdentity = Thread.CurrentPrincipal.Identity as ZaldevexIdentity;

            if (currentIdentity != null)
            {
                return GetConnectionString(currentIdentity.Name, currentIdentity.Password);
            }

            return GetConnectionString("Admin", string.Empty);
        }

        /// <summary>
        /// Both branches pass the caller's username and password unchanged as Uid and Pwd. Values
        /// are added through the builder rather than by joining strings.
        /// </summary>
        public static string GetConnectionString(string username, string password)
        {
            if (SchoolLibraryConfig.Instance.IsDatabaseTypeSqlServer())
            {
                var odbcSqlBuilder = new OdbcConnectionStringBuilder()
                {
                    Driver = "{ODBC Driver 13 for SQL Server}"
                };
                // Server takes the configured server name and Database the configured database
                // name, matching the DataSource and Initial Catalog used by the OLE DB helper.
                odbcSqlBuilder.Add("Server", SchoolLibraryConfig.Instance.ServerName);
                odbcSqlBuilder.Add("Database", SchoolLibraryConfig.Instance.DatabaseName);
                odbcSqlBuilder.Add("Uid", username);
                odbcSqlBuilder.Add("Pwd", password);
                // Trusted_Connection set to No makes the driver log in with the Uid and Pwd above
                // rather than with the Windows account.
                odbcSqlBuilder.Add("Trusted_Connection", "No");
                return odbcSqlBuilder.ConnectionString;
            }

            // For Access, DBQ carries the database file path taken from DatabaseName; Database
            // carries it to drivers that read no DBQ (SQLite's, under unixODBC).
            var odcbAccessBuilder = new OdbcConnectionStringBuilder()
            {
                Driver = "{Microsoft Access Driver (*.mdb, *.accdb)}"
            };
            odcbAccessBuilder.Add("DBQ", SchoolLibraryConfig.Instance.DatabaseName);
            odcbAccessBuilder.Add("Database", SchoolLibraryConfig.Instance.DatabaseName);
            // SystemDB points the Access driver at the configured workgroup file, the same file
            // the OLE DB helper passes as its system database.
            odcbAccessBuilder.Add("SystemDB", SchoolLibraryConfig.Instance.WorkgroupName);
            odcbAccessBuilder.Add("Uid", username);
            odcbAccessBuilder.Add("Pwd", password);
            odcbAccessBuilder.Add("Trusted_Connection", 1);
            return odcbAccessBuilder.ConnectionString;
        }
    }
}
