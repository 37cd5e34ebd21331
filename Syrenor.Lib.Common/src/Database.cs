/*
 * Holds connection settings in static fields shared by the whole process and runs small queries
 * against SQL Server with them: the login name of the connected user, and the server's current
 * date and time. ConnectionString must be set before any query method is called, because each one
 * reads it when it builds a connection. GetCurrentDate and GetCurrentDateTime both take an
 * optional connection but treat it differently: the first respects its open state, and the second
 * always sets its connection string, then opens and closes it.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using NLog.Fluent;


namespace Syrenor.Lib.Common
{
    public class Database
    {
        private static string _connectionString;

        private static string _providerName;

        private static string _currentUser;

        private static string _databaseName;

        public static string ConnectionString
        {
            get
            {
                return _connectionString;
            }
            set
            {
                _connectionString = value;
            }
        }

        public static string ProviderName
        {
            get
            {
                return _providerName;
            }
            set
            {
                _providerName = value;
            }
        }

        public static string CurrentUser
        {
            get
            {
                return _currentUser;
            }
            set
            {
                _currentUser = value;
            }
        }

        public static string DatabaseName
        {
            get
            {
                return _databaseName;
            }
            set
            {
                _databaseName = value;
            }
        }

        /// <summary>
        /// Sets defaults before first use: the SqlClient provider name and empty user and database
        /// names. ConnectionString stays null until it is assigned.
        /// </summary>
        static Database()
        {
            ProviderName = "System.Data.SqlClient";
            CurrentUser = string.Empty;
            DatabaseName = string.Empty;
        }

        public Database()
        {
        }

        public static string GetCurrentUser()
        {
            SqlConnection sqlConnection = new SqlConnection();
            sqlConnection.ConnectionString = ConnectionString;
            sqlConnection.Open();
            string result;
            SqlCommand sqlCommand = sqlConnection.CreateCommand();
            sqlCommand.CommandText = "select SYSTEM_USER";
            SqlDataReader sqlDataReader = sqlCommand.ExecuteReader();
            sqlDataReader.Read();
            result = Conversions.ToString(sqlDataReader[0]);
            int num = Strings.InStr(result, "\\", CompareMethod.Binary);
            if (num != 0)
            {
                result = Strings.Mid(result, num + 1);
            }

            sqlConnection.Close();
            string text = result;
            return text;
        }

        /// <summary>
        /// Uses the given connection if there is one, otherwise a new one built on
        /// ConnectionString. The connection is opened only if it is closed, and closed again only
        /// if this method opened it, so a caller's open connection stays open for later commands.
        /// </summary>
        public static DateTime GetCurrentDate(SqlConnection con = null)
        {
            DateTime result;
            SqlCommand sqlCommand;
            DateTime dateTime;
            bool flag = false;
            bool flag2 = con == null;
            if (flag2)
            {
                con = new SqlConnection();
                con.ConnectionString = ConnectionString;
            }

            bool flag3 = con.State == ConnectionState.Closed;
            if (flag3)
            {
                con.Open();
                flag = true;
            }

            sqlCommand = con.CreateCommand();
            sqlCommand.CommandText = "select getdate()";
            dateTime = Conversions.ToDate(sqlCommand.ExecuteScalar());
            bool flag4 = flag;
            if (flag4)
            {
                con.Close();
            }

            result = dateTime;
            return result;
        }

        /// <summary>
        /// Always replaces the connection's connection string with the static ConnectionString,
        /// opens it, and closes it before returning. A supplied connection must therefore be closed
        /// on entry, and it ends up closed.
        /// </summary>
        public static DateTime GetCurrentDateTime(SqlConnection con = null)
        {
            DateTime result;
            bool flag = con == null;

            if (flag)
            {
                con = new SqlConnection();
            }

            con.ConnectionString = ConnectionString;
            con.Open();
            
            SqlCommand sqlCommand = con.CreateCommand();
            sqlCommand.CommandText = "select getdate()";
            
            DateTime dateTime = Conversions.ToDate(sqlCommand.ExecuteScalar());
            
            con.Close();
            result = dateTime;
            return result;
        }
    }
}
