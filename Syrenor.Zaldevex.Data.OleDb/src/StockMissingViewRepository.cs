/*
 * Reads the missing-stock view rows for one stocktake location over OLE DB. The location id is
 * bound to a single positional placeholder, and TransferFromReader maps each row to a
 * StockMissingView by column name.
 */
namespace Syrenor.Zaldevex.Data.OleDb
{
    using System;
    using System.Collections.Generic;

    using Base;
    using Interfaces.Data;
    using Model;

    /// <summary>
    /// Lists the missing-stock view rows for one stocktake location.
    /// </summary>
    public class StockMissingViewRepository : BaseRepository, IStockMissingViewRepository
    {
        public StockMissingViewRepository(OleDbConnection connection)
            : base(connection)
        {
        }

        /// <summary>
        /// Returns an empty list when the location has no rows.
        /// </summary>
        public IEnumerable<StockMissingView> GetAllForLocation(long stlId)
        {
            // Rows are gathered in full before returning, so the reader is closed before any
            // caller sees them.
            var stockMissingViewItems = new List<StockMissingView>();

            // Rows come sorted by LibraryCode and LocnCode first, so rows for one location group
            // together before ProcessedInd, Barcode, Author and Title.
            using (
                var cmd =
                    CreateOleDbCommand(
                                       "SELECT * FROM StockMissingView WHERE StlId = ? ORDER BY LibraryCode, LocnCode, ProcessedInd, Barcode, Author, Title"))
            {
                // The only parameter, bound to the single "?".
                cmd.Parameters.AddWithValue("@StlId", stlId);

                var reader = cmd.ExecuteReader();

                while (reader.Read())
                {
                    // A NULL ProcessedInd makes this throw and ends the whole call.
                    stockMissingViewItems.Add(this.TransferFromReader(reader));
                }

                reader.Close();
            }

            return stockMissingViewItems;
        }


        /// <summary>
        /// ProcessedInd is cast directly and throws if the view returns DBNull. The text columns
        /// may be null.
        /// </summary>
        private StockMissingView TransferFromReader(OleDbDataReader reader)
        {
            // StlId goes through Convert.ToInt64, which accepts any integer type the view returns,
            // unlike the direct bool cast on ProcessedInd.
            var stockMissingViewItem = new StockMissingView
                {
                    StlId = Convert.ToInt64(reader["StlId"]),
                    LibraryCode = reader["LibraryCode"] as string,
                    LocnCode = reader["LocnCode"] as string,
                    ProcessedInd = (bool) reader["ProcessedInd"],
                    Notes = reader["Notes"] as string,
                    Barcode = reader["Barcode"] as string,
                    Isbn = reader["Isbn"] as string,
                    Author = reader["Author"] as string,
                    Title = reader["Title"] as string,
                    CatStsCode = reader["CatStsCode"] as string
                };
            return stockMissingViewItem;
        }
    }
}
