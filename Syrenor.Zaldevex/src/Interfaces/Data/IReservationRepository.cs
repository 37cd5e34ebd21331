/*
 * Manages reservations, with reads coming from the base readable repository. Lookups are by
 * borrower, ISBN, both together or id, and a reservation can be taken up against a transaction.
 */
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Data
{
	public interface IReservationRepository : IBaseReadableRepository<ReservationView>, IRepository
	{
		/// <summary>
		/// Returns a Reservation model for one person and ISBN, while the listing methods return
		/// ReservationView.
		/// </summary>
		Reservation FindOpen(long personId, string isbn);
		/// <summary>
		/// Takes both a reservation id and a transaction id.
		/// </summary>
		void TakeUp(long resId, long trnId);
		IEnumerable<ReservationView> GetForBorrower(long personId);
		/// <summary>
		/// Remove and Delete both take a long reservation id.
		/// </summary>
		void Remove(long resId);
		long Insert(Reservation reservation);
		IEnumerable<ReservationView> GetAllForIsbn(string isbn);
		IEnumerable<ReservationView> GetAllForIsbnAndBorrower(string isbn, long personId);
		void Delete(long reservationId);
		IEnumerable<ReservationView> GetAllNotOnLoan();
		ReservationView Get(long resId);
	}
}
