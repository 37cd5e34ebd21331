using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using Syrenor.Zaldevex.Interfaces.Data;

namespace Syrenor.Zaldevex.Data.OleDb
{
    /// <summary>
    /// The ODBC counterpart of UnitOfWork: runs the repositories added to it on one ODBC connection
    /// and one transaction, committed when the work returns and rolled back when it throws.
    /// </summary>
    public class UnitOfWorkOdbc : IUnitOfWorkOdbc
    {
        private readonly OdbcConnection _connection;
        private readonly List<IRepositoryOdbc> _repositories = new List<IRepositoryOdbc>();
        private OdbcTransaction _transaction;

        public UnitOfWorkOdbc(OdbcConnection connection)
        {
            _connection = connection;
        }

        public void AddRepository(IRepositoryOdbc repository)
        {
            _repositories.Add(repository);
        }

        public void DoTransaction(Action transactionToRun)
        {
            BeginTransaction();
            try
            {
                transactionToRun();
            }
            catch
            {
                RollbackTransaction();
                throw;
            }
            CommitTransaction();
        }

        public void BeginTransaction()
        {
            if (_connection.State == ConnectionState.Closed)
            {
                _connection.Open();
            }
            _transaction = _connection.BeginTransaction();
            foreach (IRepositoryOdbc repository in _repositories)
            {
                repository.CurrentConnection = _connection;
                repository.CurrentTransaction = _transaction;
            }
        }

        public void CommitTransaction()
        {
            _transaction.Commit();
            EndTransaction();
        }

        public void RollbackTransaction()
        {
            _transaction.Rollback();
            EndTransaction();
        }

        /// <summary>
        /// The repositories keep the connection, which their next command opens again.
        /// </summary>
        private void EndTransaction()
        {
            foreach (IRepositoryOdbc repository in _repositories)
            {
                repository.CurrentTransaction = null;
            }
            _transaction = null;
            _connection.Close();
        }
    }
}
