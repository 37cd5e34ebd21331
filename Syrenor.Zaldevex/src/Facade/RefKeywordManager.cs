/*
 * Builds keyword entries for reference books, either for a single piece of text or by regenerating
 * the keywords of every book. The constructor registers the keyword, book and filter-word
 * repositories, plus the activity-history repositories, with one unit of work, so the transaction
 * in RegenerateAllKeywords spans all of them. In both paths the words from the filter-word
 * repository are excluded from keywords, and the text is split by IRefKeywordLogic.
 * ReplaceKeywords does its own splitting, and nothing it returns is saved. Regeneration reads the
 * books page by page, deletes each book's old keywords, inserts new ones, and raises
 * ReportProgress after each page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Contexts;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Interfaces.Facade;
using Syrenor.Zaldevex.Interfaces.Logic;
using Syrenor.Zaldevex.Model;
using Syrenor.Lib.Common.Extensions;

namespace Syrenor.Zaldevex.Facade
{
    public class RefKeywordManager : BaseManager, IRefKeywordManager
    {
        private readonly IRefKeywordRepository _refKeywordRepository;
        private readonly IUnitOfWork _unitOfWork;
        private readonly IRefBookRepository _refBookRepository;
        private readonly IBdFilterWordRepository _bdFilterWordRepository;
        private readonly IActivityHistoryLogic _activityHistoryLogic;
        private readonly IRefKeywordLogic _refKeywordLogic;

        public RefKeywordManager(IRefKeywordRepository refKeywordRepository, IUnitOfWork unitOfWork, IRefBookRepository refBookRepository, IBdFilterWordRepository bdFilterWordRepository, IActivityHistoryLogic activityHistoryLogic, IRefKeywordLogic refKeywordLogic)
        {
            this._refKeywordRepository = refKeywordRepository;
            this._unitOfWork = unitOfWork;
            this._refBookRepository = refBookRepository;
            this._bdFilterWordRepository = bdFilterWordRepository;
            this._activityHistoryLogic = activityHistoryLogic;
            this._refKeywordLogic = refKeywordLogic;

            // Registration has to happen here, before any DoTransaction call, so that work through
            // these repositories is part of the unit of work's transaction.
            this._unitOfWork.AddRepository(this._refKeywordRepository);
            this._unitOfWork.AddRepository(this._refBookRepository);
            this._unitOfWork.AddRepository(this._bdFilterWordRepository);

            this._activityHistoryLogic.AddRepositoriesToUnitOfWork(this._unitOfWork);

        }

        /// <summary>
        /// Reads all filter words and passes their texts, together with the ISBN and the source, to
        /// GetKeywordsFrom, and returns its result as is. Nothing is saved here.
        /// </summary>
        public IEnumerable<RefKeyword> CreateKeywordsFor(string isbn, string inputData, string source)
        {
            CreateLoggingContext(nameof(inputData), inputData);
            // The Select projection is deferred, so the filter-word texts are produced only when
            // GetKeywordsFrom enumerates them.
            var filterWords = this._bdFilterWordRepository.GetAll().Select(w => w.FilterWord);
            var results = this._refKeywordLogic.GetKeywordsFrom(isbn, inputData, source, filterWords);

            return results;



         }

        public bool Exists(string isbn, string keyword)
        {
            CreateLoggingContext(new Dictionary<string, object>    {   { nameof(isbn), isbn}, { nameof(keyword), keyword} });
            var refKeyword = this._refKeywordRepository.Exists(isbn, keyword);

            return refKeyword;
        }

        public RefKeyword Get(string isbn, string keyword)
        {
            CreateLoggingContext(new Dictionary<string, object>    {   { nameof(isbn), isbn}, { nameof(keyword), keyword} });
            var refKeyword = this._refKeywordRepository.Get(isbn, keyword);
            
            return refKeyword;
        }

        public IEnumerable<RefKeyword> GetAllForIsbn(string isbn)
        {
            CreateLoggingContext(nameof(isbn), isbn);
            var keywords = this._refKeywordRepository.GetAllForIsbn(isbn);

            return keywords;
        }

        /// <summary>
        /// Builds a new list and does not save it. Read-only entries are kept, the remaining
        /// entries are dropped, and one new entry is added for each non-filtered word in value.
        /// </summary>
        public IList<RefKeyword> ReplaceKeywords(IList<RefKeyword> refKeywords, IList<BdFilterWord> bdFilterWords, string isbn, string value, string source)
        {
            // Every argument, including both lists, is put into the logging context.
            CreateLoggingContext(new Dictionary<string, object>    {   { nameof(refKeywords), refKeywords },
                                                                       { nameof(bdFilterWords), bdFilterWords },
                                                                       { nameof(isbn), isbn },
                                                                       { nameof(value), value },
                                                                       { nameof(source), source } });

            // Only entries marked ReadOnly are kept in the result.
            var keywords = refKeywords.Where(r => r.ReadOnly == true).ToList();
            // Filter words are matched case-insensitively with the invariant culture, and
            // splitting is on single spaces. For example, if the stripped text is "The Deep Sea"
            // and "the" is a filter word, the new entries are "Deep" and "Sea".
            var newKeywords = value.StripSpecialChars().Split(' ').Where(word => !bdFilterWords.Any(w => word.Equals(w.FilterWord, StringComparison.InvariantCultureIgnoreCase)));
            // New entries are not read-only and have a fixed weighting of 20. Keywords longer than
            // 100 characters are cut to their first 100.
            keywords.AddRange(newKeywords.Select(w => new RefKeyword
            {
                ReadOnly = false,
                DateCreated = DateTime.UtcNow.GetDateTimeWithoutMilliseconds(),
                CreatedBy = Zaldevex.Common.Helpers.UserHelper.GetUserName(),
                ISBN = isbn,
                Keyword = w.Length > 100 ? w.Substring(0, 100) : w,
                LastIndexed = DateTime.UtcNow.GetDateTimeWithoutMilliseconds(),
                Source = source,
                Weighting = 20
            }));

            return keywords;
        }

        /// <summary>
        /// Returns the total count reported by the keyword repository's Delete calls, summed over
        /// every book. The whole regeneration runs inside a single unit-of-work transaction.
        /// </summary>
        public int RegenerateAllKeywords()
        {
            int deleted = 0;
            this._unitOfWork.DoTransaction(delegate
            {
                // Reset at the start of the delegate so that the returned total counts only
                // deletions made during this run of the delegate.
                deleted = 0;

                var batchSize = 20000;

                // Materialised once with ToArray because the same filter list is used for every
                // book on every page.
                var bdFilterWords = this._bdFilterWordRepository.GetAll().Select(w => w.FilterWord).ToArray();
                var totalRecords = this._refBookRepository.TotalRecords();
                // The page count is rounded up. For example, 45000 records give 45000 / 20000 = 2
                // full pages, and the remainder of 5000 adds a third. With zero records there are
                // no pages, so the loop and all progress reports are skipped.
                var pages = (int)(totalRecords / batchSize);
                if (totalRecords % batchSize != 0)
                {
                    pages++;
                }
                for (var i = 0; i < pages; i++)
                {
                    var books = this._refBookRepository.GetByPage(i, batchSize);
                    foreach (var book in books)
                    {
                        // A book's old keywords are deleted before its new ones are inserted, so a
                        // rerun does not leave duplicates.
                        deleted += this._refKeywordRepository.Delete(book.ISBN);
                        // Each Const value goes in the argument slot where CreateKeywordsFor
                        // passes its source. A null result is replaced by an empty sequence so
                        // that ToList and AddRange below never see null.
                        var keywordsForTitle = this._refKeywordLogic.GetKeywordsFrom(book.ISBN, book.Title, Const.keywordFromTitleWeighting, bdFilterWords) ?? Enumerable.Empty<RefKeyword>();
                        var keywordsForAuthor = this._refKeywordLogic.GetKeywordsFrom(book.ISBN, book.Author, Const.keywordFromAuthorWeighting, bdFilterWords) ?? Enumerable.Empty<RefKeyword>();
                        var keywordsForKeyword = this._refKeywordLogic.GetKeywordsFrom(book.ISBN, book.Keyword, Const.keywordFromKeywordWeighting, bdFilterWords) ?? Enumerable.Empty<RefKeyword>();

                        var allKeywords = keywordsForTitle.ToList();
                        allKeywords.AddRange(keywordsForAuthor);
                        allKeywords.AddRange(keywordsForKeyword);
                        // Entries are grouped by exact, case-sensitive Keyword text and only the
                        // first of each group is kept. Because title entries come first, then
                        // author, then keyword, a word found in both the title and the author
                        // field is inserted once, as the title entry.
                        this._refKeywordRepository.InsertAll(allKeywords.GroupBy(x => x.Keyword, x => x, (x, l) => l.First()));
                    }

                    // Works out how many records have been covered after page i. With 45000
                    // records, page 0 gives 20000 and 44 percent, page 1 gives 40000 and 89
                    // percent, and page 2 gives 60000, which is capped to 45000 and gives 100
                    // percent.
                    var largest = (i + 1) * batchSize;
                    var percentageDone = 100;
                    // The divisor is never zero here, because the loop only runs when totalRecords
                    // is positive.
                    if (i * batchSize <= totalRecords)
                    {
                        if (largest > totalRecords)
                        {
                            largest = (int)totalRecords;
                        }
                        // Decimal.Divide avoids integer division, which would give 0 for every
                        // page before the last. Convert.ToInt32 then rounds the percentage to a
                        // whole number.
                        percentageDone = Convert.ToInt32(Decimal.Divide(largest, totalRecords) * 100);
                    }
                    this.OnProgress(new ReportProgressEventArgs() { PercentComplete = percentageDone });
                }
            });

            return deleted;
        }

        /// <summary>
        /// Declared as a plain EventHandler, so a handler has to cast its EventArgs to
        /// ReportProgressEventArgs to read PercentComplete.
        /// </summary>
        public event EventHandler ReportProgress;
        private void OnProgress(ReportProgressEventArgs e)
        {
            // If no handler is subscribed, the null-conditional call does nothing.
            this.ReportProgress?.Invoke(this, e);
        }
        public class ReportProgressEventArgs : EventArgs
        {
            public int PercentComplete { get; set; }
        }
     }
}
