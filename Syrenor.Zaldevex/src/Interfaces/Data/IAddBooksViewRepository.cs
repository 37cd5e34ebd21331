/*
 * Declares read access to AddBooksView rows, adding lookups by barcode, by ISBN and for a recent
 * batch to the inherited SQL-fragment queries.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Syrenor.Zaldevex.Model;
namespace Syrenor.Zaldevex.Interfaces.Data
{
    public interface IAddBooksViewRepository : IBaseReadableRepository<AddBooksView>, IRepository
    {
        IEnumerable<AddBooksView> GetLastThirtyAddBooksView();
        /// <summary>
        /// Returns a single view for a barcode, whereas the ISBN lookup may yield several rows.
        /// </summary>
        AddBooksView GetUsingBarcode(string barcode);
        IEnumerable<AddBooksView> GetAllForIsbn(string isbn);
    }
}
