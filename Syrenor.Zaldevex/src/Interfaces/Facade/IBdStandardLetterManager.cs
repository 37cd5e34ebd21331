/*
 * Declares maintenance of BdStandardLetter records keyed by a letter code string, with separate
 * lists for all letters and for active letters only.
 */
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Facade
{
    public interface IBdStandardLetterManager
    {
        IEnumerable<BdStandardLetter> GetAllActive();

        IEnumerable<BdStandardLetter> GetAll();

        BdStandardLetter Get( string letCode );

        bool Exists( string letCode );

        void Insert( BdStandardLetter bdStandardLetter );

        void Update( BdStandardLetter bdStandardLetter );

        bool CanDelete( string letCode, out string message );

        void Delete( string letCode );
    }
}
