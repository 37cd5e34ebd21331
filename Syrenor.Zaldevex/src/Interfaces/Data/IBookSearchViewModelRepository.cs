/*
 * Search results as book view models, built on the base readable repository. A caller can search
 * by keyword, look up one ISBN or fetch the latest books.
 */
using Syrenor.Zaldevex.Model;
using System.Collections.Generic;

namespace Syrenor.Zaldevex.Interfaces.Data
{
	public interface IBookSearchViewModelRepository : IBaseReadableRepository<BookSearchViewModel>, IRepository
	{
		IEnumerable<BookSearchViewModel> GetAllForKeyword(string keyword);
		/// <summary>
		/// Returns one result for a single ISBN, where the keyword search returns a sequence.
		/// </summary>
		BookSearchViewModel GetSearchResultForIsbn(string isbn);
		IEnumerable<BookSearchViewModel> GetLatestBooks();
	}
}
