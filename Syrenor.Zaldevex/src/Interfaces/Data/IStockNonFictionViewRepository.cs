using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Data
{
	/// <summary>
	/// Non-fiction stock counted per class code; read only.
	/// </summary>
	public interface IStockNonFictionViewRepository : IBaseReadableRepository<StockNonFictionView>, IRepository
	{
	}
}
