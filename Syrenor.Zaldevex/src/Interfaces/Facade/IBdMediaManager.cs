/*
 * Declares maintenance of BdMedia records keyed by a media code string, including a single Get and
 * a deletion check that returns a message.
 */
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Facade
{
    public interface IBdMediaManager
    {
        IEnumerable<BdMedia> GetAll();

        BdMedia Get( string mediaCode );

        bool Exists( string mediaCode );

        void Insert( BdMedia media );

        void Update( BdMedia media );

        bool CanDelete( string mediaCode, out string message );

        void Delete( string mediaCode );
    }
}
