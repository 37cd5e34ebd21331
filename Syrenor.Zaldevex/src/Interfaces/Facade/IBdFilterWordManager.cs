/*
 * Declares listing, an existence test, insert, update, a deletion check and delete for
 * BdFilterWord records, each keyed by the word itself.
 */
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Facade
{
    public interface IBdFilterWordManager
    {
        IEnumerable<BdFilterWord> GetAll();

        bool Exists( string word );

        void Insert( BdFilterWord bdFilterWord );

        void Update( BdFilterWord bdFilterWord );

        bool CanDelete( string word, out string message );

        void Delete( string word );
    }
}
