/*
 * Manages stock-take locations keyed by a long stlId, with a separate listing of those not yet
 * processed.
 */
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Data
{
	public interface IStockTakeLocationRepository : IRepository
	{
		IEnumerable<StockTakeLocation> GetAll();
		IEnumerable<StockTakeLocation> GetAllUnprocessed();
		long Insert(StockTakeLocation stockTakeLocation);
		void Update(StockTakeLocation stockTakeLocation);
		void Delete(long stlId);
		StockTakeLocation Get(long stlId);
	}
}
