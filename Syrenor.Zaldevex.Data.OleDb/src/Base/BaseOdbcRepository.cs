using System.Data.Odbc;
using System.Diagnostics;
using NLog;

namespace Syrenor.Zaldevex.Data.OleDb.Base
{
    /// <summary>
    /// Base class providing basic database operations using Open Database
    /// Connectivity (ODBC).
    /// </summary>
    public abstract class BaseOdbcRepository
    {
        /// <summary>
        /// The logger.
        /// </summary>
        protected static readonly Logger Logger;

        /// <summary>
        /// The current connection.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private OdbcConnection _connection;

        /// <summary>
        /// The current transaction.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private OdbcTransaction _transaction;

        /// <summary>
        /// GetCurrentClassLogger runs here, so every derived repository shares one logger named
        /// after this base class.
        /// </summary>
        static BaseOdbcRepository()
        {
            Logger = LogManager.GetCurrentClassLogger();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseOdbcRepository"/> class.
        /// </summary>
        /// <param name="connection">The connection.</param>
        protected BaseOdbcRepository(OdbcConnection connection)
        {
            // The connection is only stored here. It is opened on demand when the first command is
            // created.
            CurrentConnection = connection;
        }

        /// <summary>
        /// Gets or sets the current connection.
        /// </summary>
        /// <value>
        /// The current connection.
        /// </value>
        public OdbcConnection CurrentConnection
        {
            get { return _connection; }
            set { _connection = value; }
        }

        /// <summary>
        /// Gets or sets the current transaction.
        /// </summary>
        /// <value>
        /// The current transaction.
        /// </value>
        public OdbcTransaction CurrentTransaction
        {
            get { return _transaction; }
            set { _transaction = value; }
        }

        /// <summary>
        /// Creates the open database connectivity command.
        /// </summary>
        /// <param name="commandText">The command text.</param>
        /// <returns></returns>
        protected OdbcCommand CreateOdbcCommand(string commandText)
        {
            // A closed connection is opened only when no transaction is set. With a transaction,
            // the connection is expected to be open already.
            if (CurrentConnection.State == System.Data.ConnectionState.Closed && CurrentTransaction == null)
            {
                CurrentConnection.Open();
            }
            // A null transaction leaves the command outside any transaction. The caller owns the
            // command and must dispose it.
            OdbcCommand cmd = new OdbcCommand(commandText, CurrentConnection, CurrentTransaction);
            return cmd;
        }
    }
}
