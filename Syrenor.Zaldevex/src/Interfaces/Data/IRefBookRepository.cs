/*
 * Manages reference book records keyed by ISBN, with reads coming from the base readable
 * repository. It also counts and removes unused publishers and series, reports change detection,
 * and has usage checks for codes kept in other repositories.
 */
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Data
{
	public interface IRefBookRepository : IBaseReadableRepository<RefBook>, IRepository
	{
		bool BookExists(string isbn);
		void InsertBook(RefBook book);
		void UpdateBook(RefBook book);
		/// <summary>
		/// The count methods report unused publishers or series. The matching Remove methods also
		/// return an int.
		/// </summary>
		int UnusedPublisherCount();
		int UnusedSeriesCount();
		int UnusedPublisherRemove();
		int UnusedSeriesRemove();
		bool HasChanges(RefBook refBook);
		RefBook GetLastAdded(string userName);
		string IsbnAutoGen();
		/// <summary>
		/// These usage checks take the same keys as the matching lookup repositories, such as a
		/// media and format pair or a class code and subject description.
		/// </summary>
		bool MediaAndFormatCodesUsed(string mediaCode, string formatCode);
		bool MediaCodesUsed(string mediaCode);
		bool SchemeCodesUsed(string schemeCode);
		bool SubjectUsed(string classCode, string subjectDescription);
		bool SeriesUsed(string description);
		bool PublisherUsed(string name);
		bool ReadingLevelUsed(string levelNo);
		void DeleteBook(string isbn);
	}
}
