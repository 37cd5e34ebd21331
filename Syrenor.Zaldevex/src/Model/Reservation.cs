using System;

namespace Syrenor.Zaldevex.Model
{
    /// <summary>
    /// A borrower's claim on a title. TrnId links it to the loan that took it up; null or 0 means
    /// not taken up yet.
    /// </summary>
    public class Reservation
    {
        #region Properties

        public long ResId { get; set; }
        public string Isbn { get; set; }
        public long PersonId { get; set; }
        public DateTime ReserveStartDate { get; set; }
        public long? TrnId { get; set; }
        public DateTime? DateCreated { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? LastUpdated { get; set; }
        public string UpdatedBy { get; set; }
        #endregion

        /// <summary>
        /// Starts a view holding this reservation's own values; the joined columns are left for the
        /// caller to fill.
        /// </summary>
        public ReservationView CreateReservationView()
        {
            return new ReservationView
            {
                ResId = ResId,
                Isbn = Isbn,
                PersonId = PersonId,
                ReserveStartDate = ReserveStartDate,
                TrnId = TrnId,
                DateCreated = DateCreated,
                CreatedBy = CreatedBy,
                LastUpdated = LastUpdated,
                UpdatedBy = UpdatedBy
            };
        }
    }
}
