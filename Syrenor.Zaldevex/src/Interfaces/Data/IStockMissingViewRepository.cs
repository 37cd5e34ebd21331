/*
 * Read-only list of missing-stock rows for one stock-take location id.
 */
using Syrenor.Zaldevex.Model;
using System.Collections.Generic;

namespace Syrenor.Zaldevex.Interfaces.Data
{
	public interface IStockMissingViewRepository : IRepository
	{
		IEnumerable<StockMissingView> GetAllForLocation(long stlId);
	}
}
