/*
 * Declares listing, an existence test, insert, update, a deletion check and delete for BdLibrary
 * records keyed by a library code string.
 */
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Facade
{
    public interface IBdLibraryManager
    {
        IEnumerable<BdLibrary> GetAll();

        bool Exists( string libraryCode );

        void Insert( BdLibrary bdLibrary );

        void Update( BdLibrary bdLibrary );

        bool CanDelete( string libraryCode, out string message );

        void Delete( string libraryCode );
    }
}
