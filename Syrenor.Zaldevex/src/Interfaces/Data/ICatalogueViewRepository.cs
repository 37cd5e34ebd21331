/*
 * Read-only catalogue view rows, fetched by status, by ISBN, by barcode or all at once, with
 * separate methods for active rows only.
 */
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Data
{
	public interface ICatalogueViewRepository : IRepository
	{
		IEnumerable<CatalogueView> GetAllOfStatus(string catStsCode);
		/// <summary>
		/// Get and GetForBarcode both take a barcode and return one CatalogueView.
		/// </summary>
		CatalogueView Get(string barcode);
		IEnumerable<CatalogueView> GetAllActiveForIsbn(string isbn);
		IEnumerable<CatalogueView> GetAll();
		IEnumerable<CatalogueView> GetAllActive();
		IEnumerable<CatalogueView> GetAllForIsbn(string isbn);
		CatalogueView GetForBarcode(string barcode);
	}
}
