/*
 * Passes requests for a person's recommendations to the recommendation logic, first recording the
 * person id in the logging context.
 */
using System.Collections.Generic;
using Syrenor.Zaldevex.Interfaces.Facade;
using Syrenor.Zaldevex.Interfaces.Logic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Facade
{
    public class RecommendationManager : BaseManager, IRecommendationManager
    {
        readonly IRecommendationLogic _recommendationLogic;

        public RecommendationManager(IRecommendationLogic recommendationLogic)
        {
            _recommendationLogic = recommendationLogic;
        }

        /// <summary>
        /// The result comes straight from the logic's GetRecommendationsFor, with no filtering or
        /// null handling added here.
        /// </summary>
        public IEnumerable<RecommendedForMe> GetRecommendationsFor(long personId)
        {
            CreateLoggingContext(nameof(personId), personId);
            
            return _recommendationLogic.GetRecommendationsFor(personId);
        }
    }
}
