using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Logic
{
    /// <summary>
    /// Inserts checklist tasks within a unit of work, and marks a task's action done or undone
    /// inside the caller's transaction.
    /// </summary>
    public interface ICheckListTaskLogic
    {
        void AddRepositoriesToUnitOfWork(IUnitOfWork unitOfWork);
        long Insert(CheckListTask checkListTask);
        void DoActionTransaction(long checkListTaskId);
        void DoUnDoActionTransaction(long checkListTaskId);
    }
}
