/*
 * Declares a single read that lists every KeywordUniqueView item.
 */
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Facade
{
    public interface IKeywordSearchManager
    {
        IEnumerable<KeywordUniqueView> GetAll();
    }
}
