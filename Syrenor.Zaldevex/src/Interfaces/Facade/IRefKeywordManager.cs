/*
 * Declares keyword handling for books keyed by ISBN. It builds keywords from input text tagged
 * with a source, offers lookups, and replaces a book's keywords using a list of filter words. A
 * ReportProgress event sits alongside a full regeneration that returns an int.
 */
using System;
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Facade
{
    public interface IRefKeywordManager
    {
        IEnumerable<RefKeyword> CreateKeywordsFor(string isbn, string inputData, string source);
        bool Exists(string isbn, string keyword);
        RefKeyword Get(string isbn, string keyword);
        IEnumerable<RefKeyword> GetAllForIsbn(string isbn);
        IList<RefKeyword> ReplaceKeywords(IList<RefKeyword> refKeywords, IList<BdFilterWord> bdFilterWords, string isbn,
            string value, string source);

        event EventHandler ReportProgress;
        int RegenerateAllKeywords();
    }
}
