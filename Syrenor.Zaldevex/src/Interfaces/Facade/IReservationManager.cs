/*
 * Declares reservation queries by borrower, ISBN, class or loan state, plus making and removing
 * reservations. Removal works on numeric reservation ids, singly or in a batch.
 */
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Facade
{
    public interface IReservationManager
    {
        
        IEnumerable<ReservationView> GetAllForBorrowerOutstanding(long personId);
        IEnumerable<ReservationView> GetAllForBorrower(long personId);
        
        void RemoveReservation(long resId);

        /// <summary>
        /// Takes a pupil id where the queries take a person id, and returns a long.
        /// </summary>
        long MakeReservation(long pupilId, string isbn);

        bool HasReservation(long pupilId, string isbn);

        IEnumerable<ReservationView> GetAllForIsbn(string isbn);
        IEnumerable<ReservationView> GetAllForIsbnAndBorrower(string isbn, long personId);
        IEnumerable<ReservationView> GetAllNotOnLoan();
        IEnumerable<ReservationView> GetAllForClass(string clsCode);
        void DeleteReservations(IEnumerable<long> reservationIds);
    }
}
