// A stand-in for System.Data.OleDb.OleDbCommand (see OleDbConnection.cs): the Access SQL is turned
// into SQLite's (AccessSql) and the parameters bind by position, whatever their names, as with the
// Access provider.
using System.Collections.Generic;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    /// <summary>
    /// Runs CommandText as SQLite SQL whatever CommandType says, where the public OleDbCommand also
    /// takes stored procedures and table names; Cancel and Prepare do nothing here.
    /// </summary>
    public sealed class OleDbCommand : DbCommand
    {
        public OleDbCommand(string cmdText, OleDbConnection connection)
            : this(cmdText, connection, null)
        {
        }

        public OleDbCommand(string cmdText, OleDbConnection connection, OleDbTransaction transaction)
        {
            CommandText = cmdText;
            Connection = connection;
            Transaction = transaction;
        }

        public override string CommandText { get; set; }

        public override int CommandTimeout { get; set; } = 30;

        public override CommandType CommandType { get; set; } = CommandType.Text;

        public override bool DesignTimeVisible { get; set; }

        public override UpdateRowSource UpdatedRowSource { get; set; }

        public new OleDbConnection Connection { get; set; }

        public new OleDbTransaction Transaction { get; set; }

        public new OleDbParameterCollection Parameters { get; } = new OleDbParameterCollection();

        protected override DbConnection DbConnection
        {
            get { return Connection; }
            set { Connection = (OleDbConnection)value; }
        }

        protected override DbParameterCollection DbParameterCollection => Parameters;

        protected override DbTransaction DbTransaction
        {
            get { return Transaction; }
            set { Transaction = (OleDbTransaction)value; }
        }

        public override int ExecuteNonQuery()
        {
            using (var command = ToSqlite())
            {
                return command.ExecuteNonQuery();
            }
        }

        public override object ExecuteScalar()
        {
            using (var reader = ExecuteReader())
            {
                return reader.Read() ? reader.GetValue(0) : null;
            }
        }

        public new OleDbDataReader ExecuteReader() => new OleDbDataReader(ToSqlite());

        /// <summary>
        /// The behavior flags are ignored, so CloseConnection does not close the connection with
        /// the reader as the public class does.
        /// </summary>
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => ExecuteReader();

        protected override DbParameter CreateDbParameter() => new OleDbParameter();

        public override void Cancel()
        {
        }

        public override void Prepare()
        {
        }

        /// <summary>
        /// Each placeholder takes the parameter at its name's place among the distinct names, so a
        /// repeated name binds one parameter and a parameter past the last placeholder binds nothing.
        /// </summary>
        private SqliteCommand ToSqlite()
        {
            if (Connection?.Sqlite == null)
            {
                throw new InvalidOperationException("The command needs an open connection.");
            }
            var order = new List<int>();
            var command = new SqliteCommand(AccessSql.Translate(CommandText, order), Connection.Sqlite, Transaction?.Sqlite);
            foreach (int index in order)
            {
                if (index >= Parameters.Count)
                {
                    command.Dispose();
                    throw new InvalidOperationException("No value given for one or more required parameters.");
                }
                command.Parameters.Add(new SqliteParameter { Value = AccessSql.ToSqlite(Parameters[index].Value) });
            }
            return command;
        }
    }
}
