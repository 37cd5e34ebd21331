/*
 * Read-only stock-take input view models, either listed for one location id or fetched by a single
 * input id.
 */
using Syrenor.Zaldevex.Model;
using System.Collections.Generic;

namespace Syrenor.Zaldevex.Interfaces.Data
{
	public interface IStockTakeInputViewModelRepository : IRepository
	{
		IEnumerable<StockTakeInputViewModel> GetAllForLocation(long stlId);
		StockTakeInputViewModel Get(long stiId);
	}
}
