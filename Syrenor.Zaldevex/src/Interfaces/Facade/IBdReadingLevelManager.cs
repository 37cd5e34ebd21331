/*
 * Declares maintenance of BdReadingLevel records keyed by a level number that is held as a string,
 * not a numeric type.
 */
using Syrenor.Zaldevex.Model;
using System.Collections.Generic;

namespace Syrenor.Zaldevex.Interfaces.Facade
{
    public interface IBdReadingLevelManager
    {
        IEnumerable<BdReadingLevel> GetAll();

        bool Exists( string levelNo );

        void Insert( BdReadingLevel bdReadingLevel );

        void Update( BdReadingLevel bdReadingLevel );

        bool CanDelete( string levelNo, out string message );

        void Delete( string levelNo );
    }
}
