/*
 * Manages stock takes: the locations being counted, the barcodes scanned at each one (inputs), and
 * the step that completes a location against the catalogue. Every write runs inside
 * _unitOfWork.DoTransaction and adds an activity-history entry stamped with the current user. The
 * public single-record methods wrap private Internal helpers, and the batch methods reuse those
 * helpers inside one transaction of their own. Before opening that transaction, batch methods
 * register the repositories they write with the unit of work. Completing a location marks its
 * inputs completed, reactivates and relocates scanned catalogue items, flags unscanned ones as
 * missing, and then marks the location processed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrenor.Zaldevex.Common.Helpers;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Interfaces.Facade;
using Syrenor.Zaldevex.Interfaces.Logic;
using Syrenor.Zaldevex.Model;
using Syrenor.Lib.Common.Extensions;

namespace Syrenor.Zaldevex.Facade
{
    public class StockTakeManager : BaseManager, IStockTakeManager
    {
        private readonly IStockTakeLocationRepository _stockTakeLocationRepository;
        private readonly IStockTakeInputRepository _stockTakeInputRepository;
        private readonly IStockTakeInputViewModelRepository _stockTakeInputViewModelRepository;
        private readonly ICatalogueRepository _catalogueRepository;
        private readonly IUnitOfWork _unitOfWork;
        private readonly IStockMissingViewRepository _stockMissingViewRepository;
        private readonly IActivityHistoryLogic _activityHistoryLogic;
        /// <summary>
        /// This status repository is only read, to decide whether a scanned item needs
        /// reactivating, and it is never registered with the unit of work.
        /// </summary>
        private readonly IBdCatalogueStatusRepository _cataloguStatusRepository;
        private readonly ITransactionProcessorLogic _transactionProcessorLogic;

        public StockTakeManager(IStockTakeLocationRepository stockTakeLocationRepository, IStockTakeInputRepository stockTakeInputRepository, IStockTakeInputViewModelRepository stockTakeInputViewModelRepository, ICatalogueRepository catalogueRepository, IUnitOfWork unitOfWork, IStockMissingViewRepository stockMissingViewRepository, IActivityHistoryLogic activityHistoryLogic, IBdCatalogueStatusRepository cataloguStatusRepository, ITransactionProcessorLogic transactionProcessorLogic)
        {
            _stockTakeLocationRepository = stockTakeLocationRepository;
            _stockTakeInputRepository = stockTakeInputRepository;
            _stockTakeInputViewModelRepository = stockTakeInputViewModelRepository;
            _catalogueRepository = catalogueRepository;
            _unitOfWork = unitOfWork;
            _stockMissingViewRepository = stockMissingViewRepository;
            _activityHistoryLogic = activityHistoryLogic;
            _cataloguStatusRepository = cataloguStatusRepository;
            _transactionProcessorLogic = transactionProcessorLogic;
        }

        public IEnumerable<StockTakeLocation> GetAllLocations()
        {
            var locations = _stockTakeLocationRepository.GetAll();

            return locations;
        }

        public IEnumerable<StockTakeLocation> GetAllUnprocessedLocations()
        {
            var locations = _stockTakeLocationRepository.GetAllUnprocessed();

            return locations;
        }

        /// <summary>
        /// GetCountsForLocation and CompleteAllAtLocation use the same query, so the rows it
        /// returns are what count as scanned at a location.
        /// </summary>
        public IEnumerable<StockTakeInputViewModel> GetAllInputsForLocation(long stlId)
        {
            CreateLoggingContext("stlId", stlId);
            var inputs = _stockTakeInputViewModelRepository.GetAllForLocation(stlId);

            return inputs;
        }

        public long InsertLocation(StockTakeLocation stockTakeLocation)
        {
            CreateLoggingContext("Stock Take", stockTakeLocation);

            // Captured by the lambda so that the id assigned inside the transaction can be
            // returned after it.
            var stlId = 0L;

            _unitOfWork.DoTransaction(() =>
            {
                stlId = InsertLocationInternal(stockTakeLocation);
            });

            return stlId;
        }

        /// <summary>
        /// Stamps the creation date and user onto the caller's own object before inserting it, then
        /// logs the new id as a create. It opens no transaction itself because it runs inside
        /// InsertLocation's transaction or inside AddOrUpdateLocations' loop.
        /// </summary>
        private long InsertLocationInternal(StockTakeLocation stockTakeLocation)
        {
            stockTakeLocation.DateCreated = DateTime.Now;
            stockTakeLocation.CreatedBy = UserHelper.GetUserName();

            var stlId = _stockTakeLocationRepository.Insert(stockTakeLocation);

            _activityHistoryLogic.AddActivityHistory(DateTime.Now, TransactionTypes.UpdateStockTake, "Stock Take", TransactionTypes.TransactionTypeCreate, stlId.ToString(), false, UserHelper.GetUserName());

            return stlId;
        }

        public void UpdateLocation(StockTakeLocation stockTakeLocation)
        {
            CreateLoggingContext("Stock Take", stockTakeLocation);

            _unitOfWork.DoTransaction(() =>
            {
                UpdateLocationInternal(stockTakeLocation);
            });
        }

        /// <summary>
        /// Writes the object exactly as given, without stamping any update date or user, and logs
        /// the location id as an update.
        /// </summary>
        private void UpdateLocationInternal(StockTakeLocation stockTakeLocation)
        {
            _stockTakeLocationRepository.Update(stockTakeLocation);

            _activityHistoryLogic.AddActivityHistory(DateTime.Now, TransactionTypes.UpdateStockTake, "Stock Take", TransactionTypes.TransactionTypeUpdate, stockTakeLocation.StlId.ToString(), false, UserHelper.GetUserName());
        }

        public void DeleteLocation(long stlId)
        {
            CreateLoggingContext("stlId", stlId);
            _unitOfWork.DoTransaction(() =>
            {

                // Loaded before the delete because the activity entry is built from this row.
                var stockTakeLocation = _stockTakeLocationRepository.Get(stlId);

                _stockTakeLocationRepository.Delete(stlId);

                _activityHistoryLogic.AddActivityHistory(DateTime.Now, TransactionTypes.UpdateStockTake, "Stock Take", TransactionTypes.TransactionTypeDelete, stockTakeLocation.StlId.ToString(), false, UserHelper.GetUserName());
            });
        }

        public long InsertInput(StockTakeInput stockTakeInput)
        {
            CreateLoggingContext("Stock Take Input", stockTakeInput);

            var stiId = 0L;

            _unitOfWork.DoTransaction(() =>
            {
                stiId = InsertInputInternal(stockTakeInput);
            });

            return stiId;
        }

        /// <summary>
        /// Uses the same stamping as InsertLocationInternal. The log detail joins the new id and
        /// the barcode, for example "42 - 9781234 at 0".
        /// </summary>
        private long InsertInputInternal(StockTakeInput stockTakeInput)
        {
            stockTakeInput.DateCreated = DateTime.Now;
            stockTakeInput.CreatedBy = UserHelper.GetUserName();

            var stiId = _stockTakeInputRepository.Insert(stockTakeInput);

            _activityHistoryLogic.AddActivityHistory(DateTime.Now, TransactionTypes.UpdateStockTakeIn, "Stock Take Input", TransactionTypes.TransactionTypeCreate, stiId.ToString() + " - " + stockTakeInput.Barcode + " at 0", false, UserHelper.GetUserName());

            return stiId;
        }

        public void UpdateInput(StockTakeInput stockTakeInput)
        {
            CreateLoggingContext("Stock Take Input", stockTakeInput);

            _unitOfWork.DoTransaction(() =>
            {
                UpdateInputInternal(stockTakeInput);
            });
        }

        private void UpdateInputInternal(StockTakeInput stockTakeInput)
        {
            _stockTakeInputRepository.Update(stockTakeInput);

            _activityHistoryLogic.AddActivityHistory(DateTime.Now, TransactionTypes.UpdateStockTakeIn, "Stock Take Input", TransactionTypes.TransactionTypeUpdate, stockTakeInput.StiId.ToString() + " - " + stockTakeInput.Barcode + " at 0", false, UserHelper.GetUserName());
        }

        public void DeleteInput(long stiId)
        {
            CreateLoggingContext("stiId", stiId);
            _unitOfWork.DoTransaction(() =>
            {
                // The barcode needed for the log entry is only available from the stored row, so
                // it must be read before the delete removes it.
                var stockTakeInput = _stockTakeInputRepository.Get(stiId);

                _stockTakeInputRepository.Delete(stiId);

                _activityHistoryLogic.AddActivityHistory(DateTime.Now, TransactionTypes.UpdateStockTakeIn, "Stock Take Input", TransactionTypes.TransactionTypeDelete, stockTakeInput.StiId.ToString() + " - " + stockTakeInput.Barcode + " at 0", false, UserHelper.GetUserName());
            });
        }

        /// <summary>
        /// Entries with a StlId of zero or less are new and get inserted. The rest are compared
        /// with their stored row and updated only when they differ, so an unchanged row produces no
        /// write and no log entry.
        /// </summary>
        public void AddOrUpdateLocations(IEnumerable<StockTakeLocation> stockTakeLocations)
        {
            CreateLoggingContext("stockTakeLocations", stockTakeLocations);
            _unitOfWork.AddRepository(_stockTakeLocationRepository);
            _activityHistoryLogic.AddRepositoriesToUnitOfWork(_unitOfWork);
            _unitOfWork.DoTransaction(() =>
            {
                foreach (var location in stockTakeLocations)
                {
                    // For example, a list with ids 0 and 7 inserts the first entry and loads row 7
                    // to compare the second.
                    if (location.StlId <= 0)
                    {
                        InsertLocationInternal(location);
                        continue;
                    }

                    var existingLocation = _stockTakeLocationRepository.Get(location.StlId);

                    if (!location.ObjectsAreEqual(existingLocation))
                    {
                        UpdateLocationInternal(location);
                    }
                }
            });
        }

        /// <summary>
        /// Follows the same insert-or-compare rule as AddOrUpdateLocations, keyed on StiId. The
        /// stored side of the comparison comes from the input view-model repository, not from the
        /// input repository.
        /// </summary>
        public void AddOrUpdateInputs(IEnumerable<StockTakeInput> stockTakeInputs)
        {
            CreateLoggingContext("stockTakeInputs", stockTakeInputs);
            _unitOfWork.AddRepository(_stockTakeInputRepository);
            _activityHistoryLogic.AddRepositoriesToUnitOfWork(_unitOfWork);
            _unitOfWork.DoTransaction(() =>
            {
                foreach (var input in stockTakeInputs)
                {
                    if (input.StiId <= 0)
                    {
                        InsertInputInternal(input);
                        continue;
                    }

                    var existingInput = _stockTakeInputViewModelRepository.Get(input.StiId);

                    if (!existingInput.ObjectsAreEqual(input))
                    {
                        UpdateInputInternal(input);
                    }
                }
            });
        }

        /// <summary>
        /// Returns true only when an input with this barcode exists and its location is not yet
        /// processed. A barcode that was never scanned, or was scanned at a processed location,
        /// gives false.
        /// </summary>
        public bool IsBarcodeInUnprocessedStockTake(string barcode)
        {
            CreateLoggingContext("@Barcode", barcode);
            var input = _stockTakeInputRepository.GetByBarcode(barcode);

            if (input == null)
            {
                return false;
            }

            var location = _stockTakeLocationRepository.Get(input.StlId);

            return !location.ProcessedInd;
        }

        public StockTakeInputViewModel GetStockTakeInput(long stiId)
        {
            CreateLoggingContext("stiId", stiId);
            var stockTakeInput = _stockTakeInputViewModelRepository.Get(stiId);

            return stockTakeInput;
        }

        /// <summary>
        /// The two counts come from separate queries and are not derived from each other. For
        /// example, 12 inputs at the location and 3 rows in the missing view give itemsInStock 12
        /// and missingItems 3.
        /// </summary>
        public void GetCountsForLocation(long stlId, out int itemsInStock, out int missingItems)
        {
            CreateLoggingContext("stlId", stlId);
            var items = _stockTakeInputViewModelRepository.GetAllForLocation(stlId).ToList();

            itemsInStock = items.Count;

            var missingItemsResults = GetAllMissingItems(stlId);

            missingItems = missingItemsResults.Count();
        }

        /// <summary>
        /// The order of steps matters. Inputs are handled first, so scanned items are moved into
        /// this location before the sweep for unscanned items, and the sweep then skips them by
        /// barcode. The location is marked processed last, which IsBarcodeInUnprocessedStockTake
        /// reads.
        /// </summary>
        public void CompleteAllAtLocation(long stlId)
        {
            CreateLoggingContext("stlId", stlId);

            // Registers every repository written in the transaction, plus those of the transaction
            // processor and the history logic. The status and input view-model repositories are
            // only read.
            _unitOfWork.AddRepository(_stockTakeLocationRepository);
            _unitOfWork.AddRepository(_stockTakeInputRepository);
            _unitOfWork.AddRepository(_catalogueRepository);
            _transactionProcessorLogic.AddRepositoriesToUnitOfWork(_unitOfWork);
            _activityHistoryLogic.AddRepositoriesToUnitOfWork(_unitOfWork);

            _unitOfWork.DoTransaction(() =>
            {
                var stockTakeLocation = _stockTakeLocationRepository.Get(stlId);

                // Materialised with ToList because the list is walked twice: once to complete each
                // input, and again inside the missing-item sweep.
                var inputs = _stockTakeInputViewModelRepository.GetAllForLocation(stlId).ToList();

                foreach (var input in inputs)
                {
                    input.CompletedBy = UserHelper.GetUserName();
                    input.DateCompleted = DateTime.Now;

                    _stockTakeInputRepository.Update(input);

                    // A scanned barcode with no catalogue row is marked completed and moves nothing.
                    var catalogueItem = _catalogueRepository.Get("a.barcode = @Barcode",
                        new DbParameter("@Barcode", input.Barcode));
                    if (catalogueItem == null)
                        continue;

                    var catalogueStatus = _cataloguStatusRepository.Get(catalogueItem.CatStsCode);

                    // Reactivation happens before the move below, so the item as loaded takes the
                    // active status too, or the move would write the old status back.
                    if (!catalogueStatus.SearchInd)
                    {
                        _transactionProcessorLogic.DoMakeActive(catalogueItem.Barcode);

                        // The log records the status code the item had before reactivation,
                        // because the item's own code is only switched to active on the next line.
                        _activityHistoryLogic.AddActivityHistory(DateTime.Now, TransactionTypes.ActiveFromStockTake, "Transactions", TransactionTypes.TransactionTypeUpdate, catalogueItem.Barcode + " - " + catalogueItem.CatStsCode + " at 0", false, UserHelper.GetUserName());
                        catalogueItem.CatStsCode = BdCatalogueStatus.CatStatusCodeActive;
                    }

                    // The catalogue row is only rewritten when its library or location differs
                    // from the stock-take location. An item already in place gets no update and no
                    // move entry, even if it was just reactivated.
                    if (catalogueItem.LibraryCode != stockTakeLocation.LibraryCode || catalogueItem.LocnCode != stockTakeLocation.LocnCode)
                    {
                        catalogueItem.LibraryCode = stockTakeLocation.LibraryCode;
                        catalogueItem.LocnCode = stockTakeLocation.LocnCode;
                        catalogueItem.LastUpdated = DateTime.Now;
                        catalogueItem.UpdatedBy = UserHelper.GetUserName();

                        _catalogueRepository.Update(catalogueItem);

                        _activityHistoryLogic.AddActivityHistory(DateTime.Now, TransactionTypes.StockTakeInventoryUpdate, "Transactions", TransactionTypes.TransactionTypeUpdate, catalogueItem.Barcode + " - " + catalogueItem.CatStsCode + " at 0", false, UserHelper.GetUserName());
                    }
                }

                // Lists every catalogue item recorded at this library and location, which by now
                // includes the items moved in by the loop above.
                var catalogueNotInStockTake = _catalogueRepository.GetAllForLocation(stockTakeLocation.LibraryCode, stockTakeLocation.LocnCode);

                foreach (var item in catalogueNotInStockTake)
                {
                    // For example, with catalogue items A, B and C at the location, where A was
                    // scanned and C is already "MIS", only B is set missing.
                    if (inputs.Any(x => x.Barcode == item.Barcode && x.StlId == stlId))
                        continue;

                    //if already missing skip
                    if (item.CatStsCode == "MIS")
                        continue;

                    //Set missing - with updated date time and user
                    item.CatStsCode = "MIS";

                    // Writes only the status, date and user rather than the whole row.
                    _catalogueRepository.UpdateStatus(item.Barcode, item.CatStsCode, DateTime.Now, UserHelper.GetUserName());

                    _activityHistoryLogic.AddActivityHistory(DateTime.Now, TransactionTypes.SetMissingFromStockTake, "Transactions", TransactionTypes.TransactionTypeUpdate, item.Barcode + " - " + item.CatStsCode + " at 0", false, UserHelper.GetUserName());
                }

                // Set after all item changes, in the same transaction, so the location only reads
                // as processed once its items are settled.
                stockTakeLocation.ProcessedInd = true;
                stockTakeLocation.CompletedBy = UserHelper.GetUserName();
                stockTakeLocation.DateCompleted = DateTime.Now;

                _stockTakeLocationRepository.Update(stockTakeLocation);
            });
        }

        /// <summary>
        /// Missing items come from a separate view queried by location, and GetCountsForLocation
        /// counts these rows.
        /// </summary>
        public IEnumerable<StockMissingView> GetAllMissingItems(long stlId)
        {
            CreateLoggingContext("stlId", stlId);
            var missingItems = _stockMissingViewRepository.GetAllForLocation(stlId);

            return missingItems;
        }
    }
}
