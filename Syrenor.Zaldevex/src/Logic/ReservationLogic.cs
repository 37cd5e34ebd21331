using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Interfaces.Logic;

namespace Syrenor.Zaldevex.Logic
{
    /// <summary>
    /// Deletes reservations, one by its id or all of a borrower's.
    /// </summary>
    public class ReservationLogic : IReservationLogic
    {
        private readonly IReservationRepository _reservationRepository;

        public ReservationLogic(IReservationRepository reservationRepository)
        {
            _reservationRepository = reservationRepository;
        }

        public void AddRepositoriesToUnitOfWork(IUnitOfWork unitOfWork)
        {
            unitOfWork.AddRepository(_reservationRepository);
        }

        /// <summary>
        /// An id that matches nothing is ignored.
        /// </summary>
        public void RemoveReservation(long resId)
        {
            _reservationRepository.Delete(resId);
        }

        /// <summary>
        /// Taken-up reservations go too.
        /// </summary>
        public void RemoveAllForBorrower(long personId)
        {
            foreach (var reservation in _reservationRepository.GetForBorrower(personId))
            {
                RemoveReservation(reservation.ResId);
            }
        }
    }
}
