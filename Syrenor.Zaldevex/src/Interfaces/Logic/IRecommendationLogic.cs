/*
 * Declares one query that returns recommended items for a person identified by a numeric id.
 */
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Logic
{
    public interface IRecommendationLogic
    {
        IEnumerable<RecommendedForMe> GetRecommendationsFor(long personId);

    }
}
