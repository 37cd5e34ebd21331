/*
 * Declares transaction control over the repositories added to it, either by wrapping an Action in
 * DoTransaction or by explicit begin, commit and rollback calls.
 */
using System;

namespace Syrenor.Zaldevex.Interfaces.Data
{
    public interface IUnitOfWork
    {
        void DoTransaction(Action transactionToRun);

        void BeginTransaction();

        void CommitTransaction();

        void RollbackTransaction();

        void AddRepository(IRepository repository);
    }
}
