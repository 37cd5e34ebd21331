using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Data
{
	/// <summary>
	/// Each keyword once, across all titles; read only.
	/// </summary>
	public interface IKeywordUniqueViewRepository : IBaseReadableRepository<KeywordUniqueView>, IRepository
	{
	}
}
