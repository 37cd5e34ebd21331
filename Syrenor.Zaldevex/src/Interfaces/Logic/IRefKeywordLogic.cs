/*
 * Declares how keyword lists are produced and stored. RefKeyword lists come either from a RefBook
 * or from a source string tied to an ISBN, each narrowed by a set of filter words. Lists are
 * stored per ISBN, and an IUnitOfWork can be handed in.
 */
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;
using Syrenor.Zaldevex.Interfaces.Data;

namespace Syrenor.Zaldevex.Interfaces.Logic
{
    public interface IRefKeywordLogic
    {
        void AddRepositoriesToUnitOfWork(IUnitOfWork unitOfWork);
        IList<RefKeyword> GenerateKeywordsForBook(RefBook refBook, IEnumerable<string> filterWords);
        IEnumerable<RefKeyword> GetKeywordsFrom(string isbn, string sourceData, string source, IEnumerable<string> filterWords);
        void AddOrUpdateKeywords(string isbn, List<RefKeyword> keywords);
    }
}
