/*
 * Hands back the full unique keyword view list from its repository, with no filtering, ordering or
 * logging.
 */
namespace Syrenor.Zaldevex.Facade
{
    using System.Collections.Generic;
    using Interfaces.Data;
    using Interfaces.Facade;
    using Model;

    public class KeywordSearchManager : IKeywordSearchManager
    {
        private readonly IKeywordUniqueViewRepository _keywordUniqueViewRepository;

        public KeywordSearchManager(IKeywordUniqueViewRepository keywordUniqueViewRepository)
        {
            _keywordUniqueViewRepository = keywordUniqueViewRepository;
        }

        /// <summary>
        /// Any ordering in the result is whatever the repository gives.
        /// </summary>
        public IEnumerable<KeywordUniqueView> GetAll()
        {
            var result = _keywordUniqueViewRepository.GetAll();
            return result;
        }
    }
}
