// A stand-in for System.Data.OleDb.OleDbTransaction (see OleDbConnection.cs): a SQLite transaction
// on the connection's database file.
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public sealed class OleDbTransaction : DbTransaction
    {
        internal OleDbTransaction(OleDbConnection connection, SqliteTransaction sqlite)
        {
            Connection = connection;
            Sqlite = sqlite;
        }

        /// <summary>
        /// Null once the transaction is committed or rolled back, as with the Access provider.
        /// </summary>
        public new OleDbConnection Connection { get; private set; }

        public override IsolationLevel IsolationLevel => Sqlite.IsolationLevel;

        protected override DbConnection DbConnection => Connection;

        internal SqliteTransaction Sqlite { get; }

        public override void Commit()
        {
            Sqlite.Commit();
            Connection = null;
        }

        public override void Rollback()
        {
            Sqlite.Rollback();
            Connection = null;
        }
    }
}
