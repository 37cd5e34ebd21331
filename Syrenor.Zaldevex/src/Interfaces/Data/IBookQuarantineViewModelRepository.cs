using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Data
{
	/// <summary>
	/// Quarantined copies with their book details; read only.
	/// </summary>
	public interface IBookQuarantineViewModelRepository : IBaseReadableRepository<BookQuarantineViewModel>, IRepository
	{
	}
}
