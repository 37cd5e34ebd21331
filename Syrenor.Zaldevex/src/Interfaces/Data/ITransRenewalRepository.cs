/*
 * Manages renewal records for loans. It can find the open renewal for a transaction, record its
 * return, and count or list renewals for one person and barcode.
 */
using Syrenor.Zaldevex.Model;
using System;
using System.Collections.Generic;

namespace Syrenor.Zaldevex.Interfaces.Data
{
	public interface ITransRenewalRepository : IRepository
	{
		TransRenewal FindOpenTransaction(long trnId);
		/// <summary>
		/// Takes the return time and the returning user from the caller, keyed by the renewal id.
		/// </summary>
		void UpdateDateReturned(long trnRenewalId, DateTime dateReturned, string returnedBy);
		long Insert(TransRenewal transRenewal);
		/// <summary>
		/// Counts renewals for the pair of person id and barcode.
		/// </summary>
		int RenewalsCount(long personId, string barcode);
		IEnumerable<TransRenewal> GetForPersonAndBarcode(long personId, string barcode);
	}
}
