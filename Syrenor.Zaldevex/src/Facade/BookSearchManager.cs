/*
 * Passes book-search queries straight to bookSearchViewModelRepository and returns its results
 * unchanged. The keyword and ISBN lookups first open a logging context carrying that input.
 */
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Interfaces.Facade;
using Syrenor.Zaldevex.Model;
using Syrenor.Lib.Common.Logging.Constants;
using System.Collections.Generic;

namespace Syrenor.Zaldevex.Facade
{
    public class BookSearchManager : BaseManager, IBookSearchManager
    {
        private readonly IBookSearchViewModelRepository bookSearchViewModelRepository;

        public BookSearchManager(IBookSearchViewModelRepository bookSearchViewModelRepository)
        {
            this.bookSearchViewModelRepository = bookSearchViewModelRepository;
        }

        public IEnumerable<BookSearchViewModel> GetAll()
        {
            // Unlike the other lookups, this one sends string.Empty to the repository's general
            // GetAll instead of calling a dedicated method.
            var bookSearchViewModels = bookSearchViewModelRepository.GetAll(string.Empty);
            return bookSearchViewModels;
        }

        public IEnumerable<BookSearchViewModel> GetLatestBooks()
        {
            var bookSearchViewModels = bookSearchViewModelRepository.GetLatestBooks();
            return bookSearchViewModels;
        }

        public IEnumerable<BookSearchViewModel> GetAllForKeyword(string keyword)
        {
            CreateLoggingContext(LogKeys.Keyword, keyword);
            // The keyword is passed through as given, so any matching rules live in the
            // repository.
            var bookSearchViewModels = bookSearchViewModelRepository.GetAllForKeyword(keyword);
            return bookSearchViewModels;
        }

        public BookSearchViewModel GetSearchResultForIsbn(string isbn)
        {
            CreateLoggingContext(LogKeys.Isbn, isbn);
            // Returns one view model for the ISBN rather than a list.
            var bookSearchViewModel = bookSearchViewModelRepository.GetSearchResultForIsbn(isbn);
            return bookSearchViewModel;
        }
    }
}
