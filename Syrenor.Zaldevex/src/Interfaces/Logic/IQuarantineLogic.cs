/*
 * Declares quarantine rules by barcode: the current record, putting an item in, and removing it
 * with date and user. A hook adds its repositories to a caller's unit of work.
 */
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Logic
{
    public interface IQuarantineLogic
    {
        void AddRepositoriesToUnitOfWork(IUnitOfWork unitOfWork);

        BookQuarantineViewModel GetCurrentQuarantineForBarcode(string barcode);


        /// <summary>
        /// Returns a long; notes default to an empty string when omitted.
        /// </summary>
        long PutIntoQuarantine(string barcode, System.DateTime dateRecorded, string recordedBy, string notes = "");

        void RemoveFromQuarantine(string barcode, System.DateTime dateRecorded, string recordedBy);


    }
}
