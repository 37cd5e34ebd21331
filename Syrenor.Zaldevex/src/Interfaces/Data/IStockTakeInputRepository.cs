/*
 * Manages stock-take input records, each keyed by a long stiId and fetchable by barcode.
 * Location-wide deletes take the stock-take location id.
 */
using Syrenor.Zaldevex.Model;


namespace Syrenor.Zaldevex.Interfaces.Data
{
	public interface IStockTakeInputRepository : IRepository
	{
		long Insert(StockTakeInput stockTakeInput);
		void Update(StockTakeInput stockTakeInput);
		void Delete(long stiId);
		StockTakeInput GetByBarcode(string barcode);
		/// <summary>
		/// Deletes by location id rather than by input id, so every input under that stlId is
		/// addressed at once.
		/// </summary>
		void DeleteAllForLocation(long stlId);
		StockTakeInput Get(long stiId);
	}
}
