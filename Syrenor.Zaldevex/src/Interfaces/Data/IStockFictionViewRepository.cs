using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Data
{
	/// <summary>
	/// Fiction stock counted per class code; read only.
	/// </summary>
	public interface IStockFictionViewRepository : IBaseReadableRepository<StockFictionView>, IRepository
	{
	}
}
