/*
 * Declares how reservations are removed, either one by its id or all of them for one borrower's
 * person id, and takes an IUnitOfWork.
 */
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;
using Syrenor.Lib.Common;

namespace Syrenor.Zaldevex.Interfaces.Logic
{
    public interface IReservationLogic
    {
        void AddRepositoriesToUnitOfWork(IUnitOfWork unitOfWork);
        void RemoveReservation(long resId);
        void RemoveAllForBorrower(long personId);
    }
}
