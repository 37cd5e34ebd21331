/*
 * Declares removal of a person from book requests, with a hook adding its repositories to a
 * caller's unit of work.
 */
using Syrenor.Zaldevex.Interfaces.Data;

namespace Syrenor.Zaldevex.Interfaces.Logic
{
    public interface IBookRequestLogic
    {
        void AddRepositoriesToUnitOfWork(IUnitOfWork unitOfWork);
        void RemovePersonFromBookRequests(long personId);
    }
}
