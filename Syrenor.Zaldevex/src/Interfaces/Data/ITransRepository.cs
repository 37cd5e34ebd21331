/*
 * Manages loan transactions, with reads coming from the base readable repository. It can find open
 * or last transactions by barcode, change due, return and lost dates, count issued and lost books,
 * and shift dates across all records.
 */
using Syrenor.Zaldevex.Model;
using System;

namespace Syrenor.Zaldevex.Interfaces.Data
{
	public interface ITransRepository : IBaseReadableRepository<Trans>, IRepository
	{
		Trans FindOpenTransaction(string barcode);
		Trans GetTransaction(long trnId);
		long Insert(Trans trans);
		void UpdateDateReturned(long trnId, DateTime dateReturned, string returnedBy);
		void UpdateLostDate(long trnId);
		int BooksIssuedCount(long personId);
		int BooksLostCount(long personId);
		void UpdateDueDate(long trnId, DateTime newRenewalDate);
		Trans FindLastTransactionByBarcode(string barcode);
		void Delete(long trnId);
		/// <summary>
		/// Returns a nullable DateTime, so callers must handle the case where no value comes back.
		/// </summary>
		DateTime? GetDateBorrowedMax();
		/// <summary>
		/// These methods take only a day count and no trnId, so they are not limited to one
		/// transaction.
		/// </summary>
		void UpdateDateBorrowedAndDueDatesAllRecords(int daysToAdd);
		void UpdateDatesReturnedAllRecords(int daysToAdd);
		void UpdateDatesLostAllRecords(int daysToAdd);
		void UpdateDamageData(Trans trans);
		/// <summary>
		/// UnLose takes only a trnId, unlike UpdateDamageData, which takes a whole Trans.
		/// </summary>
		void UnLose(long trnId);
		void Update(Trans trans);
	}
}
