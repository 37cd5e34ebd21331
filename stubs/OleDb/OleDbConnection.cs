// A stand-in for System.Data.OleDb.OleDbConnection, which Mono does not have: the database file
// named by Data Source is a SQLite database (made from 005's Schema.sql), opened through
// Mono.Data.Sqlite, and User ID / Password are checked on Open against the accounts of the
// workgroup file named by "Jet OLEDB:System database" (made from Workgroup.sql), as Access does.
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public sealed class OleDbConnection : DbConnection
    {
        static OleDbConnection()
        {
            SqliteFunction.RegisterFunction(typeof(AccessSql.DateAddFunction));
            SqliteFunction.RegisterFunction(typeof(AccessSql.UCaseFunction));
        }

        public OleDbConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public override string ConnectionString { get; set; }

        public override string Database => string.Empty;

        public override string DataSource => new OleDbConnectionStringBuilder { ConnectionString = ConnectionString }.DataSource;

        public override string ServerVersion => SqliteConnection.SQLiteVersion;

        public override ConnectionState State => Sqlite == null ? ConnectionState.Closed : ConnectionState.Open;

        internal SqliteConnection Sqlite { get; private set; }

        public override void Open()
        {
            var builder = new OleDbConnectionStringBuilder { ConnectionString = ConnectionString };
            CheckAccount(builder);
            Sqlite = Connect(builder.DataSource);
        }

        public override void Close()
        {
            Sqlite?.Dispose();
            Sqlite = null;
        }

        /// <summary>
        /// As with Access, beginning a transaction locks nothing yet, so other connections can still
        /// write until this one does (SQLite's deferred transaction).
        /// </summary>
        public new OleDbTransaction BeginTransaction() => new OleDbTransaction(this, Sqlite.BeginTransaction(IsolationLevel.ReadCommitted));

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => BeginTransaction();

        protected override DbCommand CreateDbCommand() => new OleDbCommand(null, this);

        public override void ChangeDatabase(string databaseName) => throw new NotSupportedException();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Close();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Without a workgroup file only the default account, Admin with an empty password, exists.
        /// </summary>
        private static void CheckAccount(OleDbConnectionStringBuilder builder)
        {
            string userName = builder.Get("User ID") ?? "Admin";
            string password = builder.Get("Password") ?? string.Empty;
            string workgroup = builder.Get("Jet OLEDB:System database");
            object stored = string.Equals(userName, "Admin", StringComparison.OrdinalIgnoreCase) ? string.Empty : null;
            if (!string.IsNullOrEmpty(workgroup))
            {
                using (var connection = Connect(workgroup))
                using (var command = new SqliteCommand("SELECT Password FROM Users WHERE Name = ?", connection))
                {
                    command.Parameters.Add(new SqliteParameter { Value = userName });
                    stored = command.ExecuteScalar();
                }
            }
            if (!(stored is string) || (string)stored != password)
            {
                throw new InvalidOperationException("Not a valid account name or password.");
            }
        }

        /// <summary>
        /// Opens an existing SQLite file; the code's backslash paths name the same file here.
        /// </summary>
        private static SqliteConnection Connect(string fileName)
        {
            var builder = new SqliteConnectionStringBuilder
            {
                DataSource = fileName.Replace('\\', Path.DirectorySeparatorChar),
                FailIfMissing = true
            };
            var connection = new SqliteConnection(builder.ConnectionString);
            connection.Open();
            return connection;
        }
    }
}
