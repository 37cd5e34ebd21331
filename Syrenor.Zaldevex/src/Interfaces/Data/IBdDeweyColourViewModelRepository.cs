using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Data
{
	/// <summary>
	/// Dewey ranges with their colours; read only.
	/// </summary>
	public interface IBdDeweyColourViewModelRepository : IBaseReadableRepository<BdDeweyColourViewModel>, IRepository
	{
	}
}
