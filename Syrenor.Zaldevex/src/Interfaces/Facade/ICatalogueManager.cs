/*
 * Declares catalogue queries keyed by barcode or ISBN, existence checks by catalogue status,
 * library and location, a book query view model, and deletion by barcode.
 */
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Facade
{
    public interface ICatalogueManager
    {
        /// <summary>
        /// CountActiveBooks has two overloads: this one counts across the whole catalogue, and the
        /// next narrows the count to one ISBN.
        /// </summary>
        int CountActiveBooks();

        int CountActiveBooks( string isbn );

        IEnumerable<CatalogueView> GetItemsToMakeActive();

        IEnumerable<CatalogueView> GetAllActiveForIsbn( string isbn );

        Catalogue GetUsingBarcode( string barcode );

        CatalogueView GetCatalogueViewUsingBarcode( string barcode );

        IEnumerable<CatalogueView> GetAll();

        IEnumerable<CatalogueView> GetAllActive();

        /// <summary>
        /// The highest barcode is returned as a string, not a number.
        /// </summary>
        string GetMaxBarcode();

        IEnumerable<CatalogueView> GetAllCatalogueViewForIsbn( string isbn );

        bool BooksByCatStsCodeExist( string catStsCode );

        bool BooksByLibraryCodeExist( string libraryCode );

        bool BooksByLocation( string libraryCode, string locnCode );

        BookQueryViewModel BookQuery( string barcode );

        bool CanDelete( string barcode, out string message );

        void Delete( string barcode );
    }
}
