/*
 * Declares listing, an existence test, insert, update, a deletion check and delete for BdColour
 * records keyed by a colour code string.
 */
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Facade
{
    public interface IBdColourManager
    {
        IEnumerable<BdColour> GetAll();

        bool Exists( string colourCode );

        void Insert( BdColour bdColour );

        void Update( BdColour bdColour );

        bool CanDelete( string colourCode, out string message );

        void Delete( string colourCode );
    }
}
