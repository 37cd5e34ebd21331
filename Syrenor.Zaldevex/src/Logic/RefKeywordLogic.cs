using Syrenor.Lib.Common.Extensions;
using Syrenor.Zaldevex.Common.Helpers;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Interfaces.Logic;
using Syrenor.Zaldevex.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Syrenor.Zaldevex.Logic
{
    /// <summary>
    /// Builds a book's search keywords from the words of its title and author, leaving out the
    /// filter words, and stores them against its ISBN.
    /// </summary>
    public class RefKeywordLogic : IRefKeywordLogic
    {
        /// <summary>
        /// The sources of generated keywords; "user" marks the ones a user entered.
        /// </summary>
        private const string SourceTitle = "title";
        private const string SourceAuthor = "author";

        private readonly IRefKeywordRepository _refKeywordRepository;

        public RefKeywordLogic(IRefKeywordRepository refKeywordRepository)
        {
            this._refKeywordRepository = refKeywordRepository;
        }

        public void AddRepositoriesToUnitOfWork(IUnitOfWork unitOfWork)
        {
            unitOfWork.AddRepository(this._refKeywordRepository);
        }

        /// <summary>
        /// Title keywords come first, then author keywords; a word in both is kept once, as a
        /// title keyword. Nothing is read or written here.
        /// </summary>
        public IList<RefKeyword> GenerateKeywordsForBook(RefBook refBook, IEnumerable<string> filterWords)
        {
            var filterWordList = filterWords.ToList();
            var keywords = GetKeywordsFrom(refBook.Isbn, refBook.Title, SourceTitle, filterWordList)
                .Concat(GetKeywordsFrom(refBook.Isbn, refBook.Author, SourceAuthor, filterWordList));

            return keywords.Distinct(new RefKeyword.DistinctKeywordComparer()).ToList();
        }

        /// <summary>
        /// One keyword per distinct word of the text once StripSpecialChars has cleaned it; filter
        /// words are matched without case. Empty text gives none.
        /// </summary>
        public IEnumerable<RefKeyword> GetKeywordsFrom(string isbn, string sourceData, string source, IEnumerable<string> filterWords)
        {
            if (string.IsNullOrWhiteSpace(sourceData))
            {
                return new List<RefKeyword>();
            }

            // Guess: commas and semicolons separate words as spaces do ("Smith, John").
            var words = sourceData.StripSpecialChars().Split(new[] { ' ', ',', ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Where(word => !filterWords.Any(w => word.Equals(w, StringComparison.InvariantCultureIgnoreCase)));

            // Keywords are cut to the length the keyword table keeps, so they match what is stored.
            var keywords = words.Select(word => new RefKeyword
            {
                Isbn = isbn,
                Keyword = word.Truncate(25),
                Source = source,
                DateCreated = DateTime.Now,
                CreatedBy = UserHelper.GetUserName()
            });

            return keywords.Distinct(new RefKeyword.DistinctKeywordComparer()).ToList();
        }

        /// <summary>
        /// Each keyword is stored against the given ISBN: updated when the ISBN already has it,
        /// otherwise inserted. Stored keywords missing from the list are kept.
        /// </summary>
        public void AddOrUpdateKeywords(string isbn, List<RefKeyword> keywords)
        {
            var userName = UserHelper.GetUserName();

            foreach (var refKeyword in keywords)
            {
                refKeyword.Isbn = isbn;

                // The repository stores a keyword cut to 25 characters, so it is looked up so.
                if (this._refKeywordRepository.Exists(isbn, refKeyword.Keyword.Truncate(25)))
                {
                    refKeyword.LastUpdated = DateTime.Now;
                    refKeyword.UpdatedBy = userName;
                    this._refKeywordRepository.Update(refKeyword);
                }
                else
                {
                    refKeyword.DateCreated = DateTime.Now;
                    refKeyword.CreatedBy = userName;
                    this._refKeywordRepository.Insert(refKeyword);
                }
            }
        }
    }
}
