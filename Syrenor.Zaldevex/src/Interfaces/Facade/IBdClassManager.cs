/*
 * Declares maintenance and queries for BdClass records keyed by a class code string. It offers
 * three list variants (all, not deleted and active), a per-year list, and view-model output.
 */
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Facade
{
    public interface IBdClassManager
    {
        IEnumerable<BdClass> GetAll();

        IEnumerable<BdClass> GetAllNotDeleted();

        IEnumerable<BdClass> GetAllActive();

        BdClass Get( string clsCode );

        /// <summary>
        /// Takes several class codes at once, so a single call covers a batch of classes.
        /// </summary>
        void MarkBarcodesAsPrinted( IEnumerable<string> clsCodes );

        void Insert( BdClass bdClass );

        void Update( BdClass bdClass);

        bool CanDelete( string clsCode, out string message );

        void Delete( string clsCode );

        bool Exists( string clsCode );

        IEnumerable<BdClassViewModel> GetAllActiveViewModels();

        IEnumerable<BdClass> GetForYear( string yearCode );

        bool HasUnhiddenBorrowers( string clsCode );
    }
}
