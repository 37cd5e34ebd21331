/*
 * Declares book searches that return BookSearchViewModel items: all books, the latest ones,
 * matches for a keyword, and one result for a given ISBN.
 */
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Facade
{
    public interface IBookSearchManager
    {
        IEnumerable<BookSearchViewModel> GetAll();

        IEnumerable<BookSearchViewModel> GetLatestBooks();

        IEnumerable<BookSearchViewModel> GetAllForKeyword( string keyword );

        BookSearchViewModel GetSearchResultForIsbn( string isbn );
    }
}
