/*
 * Declares one query that lists catalogue items to make active.
 */
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Logic
{
    public interface IInactiveItemsLogic
    {
        IEnumerable<CatalogueView> GetItemsToMakeActive();
    }
}
