/*
 * Declares full maintenance of BdCatalogueStatus records keyed by a status code string, with list,
 * get, existence test, insert, update and delete.
 */
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Facade
{
    public interface IBdCatalogueStatusManager
    {
        List<BdCatalogueStatus> GetAll();

        BdCatalogueStatus Get( string catStsCode );

        bool Exists( string catStsCode );

        void Insert( BdCatalogueStatus bdCatalogueStatus );

        void Update( BdCatalogueStatus bdCatalogueStatus );

        /// <summary>
        /// Along with the yes or no answer, the method returns a message string through the out
        /// parameter.
        /// </summary>
        bool CanDelete( string catStsCode, out string message );

        void Delete( string catStsCode );
    }
}
