using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Logic
{
    /// <summary>
    /// Inserts checklist tasks within a unit of work.
    /// </summary>
    public interface ICheckListTaskLogic
    {
        void AddRepositoriesToUnitOfWork(IUnitOfWork unitOfWork);
        long Insert(CheckListTask checkListTask);
    }
}
