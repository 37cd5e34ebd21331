/*
 * Read-only tag view rows, fetched by ISBN, by barcode, by both together, by catalogue status
 * code, or all at once.
 */
using Syrenor.Zaldevex.Model;
using System.Collections.Generic;

namespace Syrenor.Zaldevex.Interfaces.Data
{
	public interface ICatalogueTagViewRepository : IRepository
	{
		IEnumerable<CatalogueTagView> GetAllTagsForIsbn(string isbn);
		/// <summary>
		/// Filters on both the ISBN and the barcode, so it returns the tag records of one copy of
		/// one title.
		/// </summary>
		IEnumerable<CatalogueTagView> GetAllTagRecordsForIsbnAndBarcode(string isbn, string barcode);
		IEnumerable<CatalogueTagView> GetAll();
		IEnumerable<CatalogueTagView> GetAllOfStatus(string catStsCode);
		IEnumerable<CatalogueTagView> GetAllTagsForBarcode(string barcode);
	}
}
