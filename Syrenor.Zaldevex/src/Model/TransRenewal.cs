/*
 * Records one renewal of a loan, linked through TrnId, with its own borrowed, due and returned
 * dates, who renewed it and audit fields.
 */
using System;

namespace Syrenor.Zaldevex.Model
{
	public class TransRenewal
	{
		public TransRenewal()
		{
		}
		
		public long TrnRenewalId { get; set; }
		public long TrnId { get; set; }
		public DateTime DateBorrowed { get; set; }
		public DateTime DueDate { get; set; }
		public DateTime? DateReturned { get; set; }
		public string RenewedBy { get; set; }
		public DateTime? DateCreated { get; set; }
		public string CreatedBy { get; set; }
		public DateTime? LastUpdated { get; set; }
		public string UpdatedBy { get; set; }
	}
}
