/*
 * Holds one borrower fee payment: the person, payment type, date, amount, notes, barcode and
 * approval flag, with audit fields.
 */
using System;

namespace Syrenor.Zaldevex.Model
{
    public class BorrowerFeePaid
    {
        public long BorrowerFeePaidId { get; set; }
        public long PersonId { get; set; }
        public string PaymentTypeCode { get; set; }
        public DateTime PaidDate { get; set; }
        public decimal FeePaidAmount { get; set; }
        public string Notes { get; set; }
        public string Barcode { get; set; }
        public bool Approved { get; set; }

        public DateTime DateCreated { get; set; }
        public string CreatedBy { get; set; }
        /// <summary>
        /// Nullable, unlike DateCreated, so a record may carry no update time.
        /// </summary>
        public DateTime? LastUpdated { get; set; }
        public string UpdatedBy { get; set; }
    }
}
