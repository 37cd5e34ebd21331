/*
 * Declares maintenance of BdYear records keyed by a year code string: list, get, existence test,
 * insert, update, deletion check and delete.
 */
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Facade
{
    public interface IBdYearManager
    {
        IEnumerable<BdYear> GetAll();

        BdYear Get( string yearCode );

        bool Exists( string yearCode );

        void Insert( BdYear bdYear );

        void Update( BdYear bdYear );

        bool CanDelete( string yearCode, out string message );

        void Delete( string yearCode );
    }
}
