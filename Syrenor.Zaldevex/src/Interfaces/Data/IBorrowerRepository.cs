/*
 * Manages borrower records keyed by a long person id. Its lookups return the
 * BorrowerInclFeeViewModel shape and search by class, barcode, name parts or unreviewed ISBN.
 */
using Syrenor.Zaldevex.Model;
using System.Collections.Generic;

namespace Syrenor.Zaldevex.Interfaces.Data
{
	public interface IBorrowerRepository : IRepository
	{
		Borrower Get(long personId);
		/// <summary>
		/// Returns the year number as a short, not as one of the string year codes used elsewhere.
		/// </summary>
		short GetYearNoForBorrower(long personId);
		bool Exists(long personId);
		long Insert(Borrower borrower);
		void Update(Borrower borrower);
		bool BarcodeExists(string barcode);
		/// <summary>
		/// GetForClass and GetAll return IList, so callers can index and count the results. The
		/// name and ISBN searches return IEnumerable.
		/// </summary>
		IList<BorrowerInclFeeViewModel> GetForClass(string clsCode);
		BorrowerInclFeeViewModel GetBorrowerByBarcode(string barcode);
		IEnumerable<BorrowerInclFeeViewModel> GetByName(string borrowerFirstNames, string borrowerSurname, string gender);
		IList<BorrowerInclFeeViewModel> GetAll();
		IEnumerable<BorrowerInclFeeViewModel> GetAllUnreviewedForIsbn(string isbn);
		void Delete(long personId);
	}

	
}
