/*
 * Holds the fixed texts written to activity history rows: descriptive names for stock-take and
 * tagging changes, and the operation names for inserts, deletes and updates.
 */
namespace Syrenor.Zaldevex.Facade
{
    /// <summary>
    /// What an activity history row records: the change made, and the operation behind it.
    /// </summary>
    public static class TransactionTypes
    {
        public const string ActiveFromStockTake = "Made active by stock take";
        public const string CreateCatTag = "Create catalogue tag";
        public const string CreateRefBookTag = "Create book tag";
        public const string CreateTag = "Create tag";
        public const string SetMissingFromStockTake = "Set missing by stock take";
        public const string StockTakeInventoryUpdate = "Stock take inventory update";
        public const string UpdateStockTake = "Stock take";
        public const string UpdateStockTakeIn = "Stock take input";

        /// <summary>
        /// A create is recorded with the word "Insert", not "Create".
        /// </summary>
        public const string TransactionTypeCreate = "Insert";
        public const string TransactionTypeDelete = "Delete";
        public const string TransactionTypeUpdate = "Update";
    }
}
