/*
 * Declares one read that returns the LibraryMap items for a library code.
 */
using Syrenor.Zaldevex.Model;
using System.Collections.Generic;

namespace Syrenor.Zaldevex.Interfaces.Facade
{
    public interface ILibraryMapReportManager
    {
        IEnumerable<LibraryMap> GetLibraryMaps( string libraryCode );
    }
}
