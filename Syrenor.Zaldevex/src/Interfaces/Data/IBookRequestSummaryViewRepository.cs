using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Data
{
	/// <summary>
	/// Book requests, one line per title; read only.
	/// </summary>
	public interface IBookRequestSummaryViewRepository : IBaseReadableRepository<BookRequestSummaryView>, IRepository
	{
	}
}
