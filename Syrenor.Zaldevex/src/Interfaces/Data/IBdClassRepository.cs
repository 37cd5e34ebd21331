/*
 * Declares storage for classes: inherited SQL-fragment reads plus insert, update, delete, change
 * detection and print marking, keyed by class code.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Data
{
    public interface IBdClassRepository : IBaseReadableRepository<BdClass>, IRepository
    {
        void Insert(BdClass bdClass);
        void Update(BdClass bdClass);
        /// <summary>
        /// A call with one string argument binds to this overload, not the inherited params
        /// Exists(whereSql), so pass a class code here, not a WHERE fragment.
        /// </summary>
        bool Exists(string clsCode);
        void Delete(string clsCode);
        bool HasChanges(BdClass bdClass);
        /// <summary>
        /// Clears BarcodesNeedPrinting on each of the classes named.
        /// </summary>
        void MarkClassesAsPrinted(IEnumerable<string> clsCodes);
    }
}
