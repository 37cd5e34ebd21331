/*
 * Declares maintenance of LibraryLocation records identified by library code and location code
 * together, with GetAllFor listing the locations of one library.
 */
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Facade
{
    public interface ILibraryLocationManager
    {
        IEnumerable<LibraryLocation> GetAll();

        IEnumerable<LibraryLocation> GetAllFor( string libraryCode );

        bool Exists( string libraryCode, string locnCode );

        void Insert( LibraryLocation libraryLocation );

        void Update( LibraryLocation libraryLocation );

        bool CanDelete( string libraryCode, string locnCode, out string message );

        void Delete( string libraryCode, string locnCode );
    }
}
