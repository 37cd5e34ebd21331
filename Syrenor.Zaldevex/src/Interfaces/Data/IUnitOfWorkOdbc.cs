/*
 * Offers the same transaction members as the plain unit of work, but AddRepository accepts
 * IRepositoryOdbc instead of IRepository.
 */
using System;

namespace Syrenor.Zaldevex.Interfaces.Data
{
    public interface IUnitOfWorkOdbc
    {
        void DoTransaction(Action transactionToRun);

        void BeginTransaction();

        void CommitTransaction();

        void RollbackTransaction();

        void AddRepository(IRepositoryOdbc repository);
    }
}
