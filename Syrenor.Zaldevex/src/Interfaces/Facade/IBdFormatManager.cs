/*
 * Declares maintenance of BdFormat records identified by the pair of media code and format code,
 * with GetAllFor listing the formats of one media code.
 */
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Facade
{
    public interface IBdFormatManager
    {
        IEnumerable<BdFormat> GetAll();

        IEnumerable<BdFormat> GetAllFor( string mediaCode );

        BdFormat Get(string mediaCode, string formatCode );

        bool Exists( string mediaCode, string formatCode );

        void Insert( BdFormat format );

        void Update( BdFormat format );

        bool CanDelete( string mediaCode, string formatCode, out string message );

        void Delete( string mediaCode, string formatCode );
    }
}
