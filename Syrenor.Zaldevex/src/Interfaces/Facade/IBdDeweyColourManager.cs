/*
 * Declares maintenance of BdDeweyColour records keyed by an int colour id; Get returns a view
 * model and Insert returns a long.
 */
using Syrenor.Zaldevex.Model;
using System.Collections.Generic;

namespace Syrenor.Zaldevex.Interfaces.Facade
{
    public interface IBdDeweyColourManager
    {
        IEnumerable<BdDeweyColour> GetAll();

        BdDeweyColourViewModel Get( int colourId );

        /// <summary>
        /// The colour list is passed in, so one GetAll result can serve lookups for many class
        /// codes.
        /// </summary>
        BdDeweyColour GetColourForClass( IList<BdDeweyColour> deweyColours, string classCode );

        bool ColourCodeExists( string colourCode );

        long Insert( BdDeweyColour bdDeweyColour );

        void Update( BdDeweyColour bdDeweyColour );

        bool CanDelete( int colourId, out string message );

        void Delete( int colourId );
    }
}
