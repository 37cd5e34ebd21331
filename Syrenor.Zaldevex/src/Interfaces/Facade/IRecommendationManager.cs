/*
 * Declares one query that returns recommended items for a person, who is identified by a numeric
 * id.
 */
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Facade
{
    public interface IRecommendationManager
    {
        IEnumerable<RecommendedForMe> GetRecommendationsFor(long personId);

    }
}
