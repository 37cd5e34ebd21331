/*
 * Declares borrower removal. The check comes as a bool or as a reason string, and removal runs
 * within a caller's unit of work.
 */
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Logic
{
    public interface IBorrowerLogic
    {
        void AddRepositoriesToUnitOfWork(IUnitOfWork unitOfWork);
        bool CanRemoveBorrower(long personId);

        string CanRemoveBorrowerWithReasonWhyNot(long personId);

        void RemoveBorrower(Borrower borrower);
    }
}
