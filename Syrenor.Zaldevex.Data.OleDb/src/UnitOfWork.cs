using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using Syrenor.Zaldevex.Interfaces.Data;

namespace Syrenor.Zaldevex.Data.OleDb
{
    /// <summary>
    /// Runs the repositories added to it on one connection and one transaction, committed when the
    /// work returns and rolled back when it throws.
    /// </summary>
    public class UnitOfWork : IUnitOfWork
    {
        private readonly OleDbConnection _connection;
        private readonly List<IRepository> _repositories = new List<IRepository>();
        private OleDbTransaction _transaction;

        public UnitOfWork(OleDbConnection connection)
        {
            _connection = connection;
        }

        public void AddRepository(IRepository repository)
        {
            _repositories.Add(repository);
        }

        /// <summary>
        /// Work run inside another DoTransaction joins that transaction and ends with it.
        /// </summary>
        public void DoTransaction(Action transactionToRun)
        {
            if (_transaction != null)
            {
                transactionToRun();
                return;
            }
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
            foreach (IRepository repository in _repositories)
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
        /// The repositories keep the connection, which each of their commands opens and closes again.
        /// </summary>
        private void EndTransaction()
        {
            foreach (IRepository repository in _repositories)
            {
                repository.CurrentTransaction = null;
            }
            _transaction = null;
            _connection.Close();
        }
    }
}
