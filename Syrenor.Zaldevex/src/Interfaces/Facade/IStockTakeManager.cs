/*
 * Declares stock-take handling for locations and the barcode inputs recorded at each location,
 * both identified by long ids. It has single and batch add-or-update, per-location counts and
 * missing items. It can also check whether a barcode is in a stock-take marked unprocessed.
 */
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Facade
{
    public interface IStockTakeManager
    {
        IEnumerable<StockTakeLocation> GetAllLocations();
        /// <summary>
        /// Unprocessed locations are listed apart from all locations, matching the barcode check
        /// further down.
        /// </summary>
        IEnumerable<StockTakeLocation> GetAllUnprocessedLocations();
        IEnumerable<StockTakeInputViewModel> GetAllInputsForLocation(long stlId);

        long InsertLocation(StockTakeLocation stockTakeLocation);
        void UpdateLocation(StockTakeLocation stockTakeLocation);
        void DeleteLocation(long stlId);

        long InsertInput(StockTakeInput stockTakeInput);
        void UpdateInput(StockTakeInput stockTakeInput);
        void DeleteInput(long stiId);

        void AddOrUpdateLocations(IEnumerable<StockTakeLocation> stockTakeLocations);
        void AddOrUpdateInputs(IEnumerable<StockTakeInput> stockTakeInputs);
        bool IsBarcodeInUnprocessedStockTake(string barcode);

        StockTakeInputViewModel GetStockTakeInput(long stiId);

        /// <summary>
        /// Returns both counts through out parameters instead of a return value.
        /// </summary>
        void GetCountsForLocation(long stlId, out int itemsInStock, out int missingItems);
        /// <summary>
        /// Acts on every input of one location, identified by its id.
        /// </summary>
        void CompleteAllAtLocation(long stlId);

        IEnumerable<StockMissingView> GetAllMissingItems(long stlId);
    }
}
