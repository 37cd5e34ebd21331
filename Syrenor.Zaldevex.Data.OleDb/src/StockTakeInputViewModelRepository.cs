/*
 * Loads stock-take inputs joined with their StockTakeLocation row and with the IntlStockTake row
 * for the same ST_ID and barcode, producing StockTakeInputViewModel objects. GetAllForLocation and
 * Get share one SELECT that differs only in its WHERE clause, and both map rows with the private
 * DataReaderMapToModel.
 */
using Syrenor.Zaldevex.Data.OleDb.Base;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;
using System;
using System.Collections.Generic;
using System.Data.OleDb;

namespace Syrenor.Zaldevex.Data.OleDb
{
    public class StockTakeInputViewModelRepository : BaseRepository, IStockTakeInputViewModelRepository
    {
        public StockTakeInputViewModelRepository(OleDbConnection connection) 
            : base(connection)
        {
        }

        public IEnumerable<StockTakeInputViewModel> GetAllForLocation(long stlId)
        {
            // Both joins are LEFT joins, so an input whose barcode has no IntlStockTake row under
            // the location's ST_ID still appears, with the IntlStockTake columns NULL. If
            // IntlStockTake holds two rows for the same ST_ID and barcode, that input appears
            // twice.
            const string selectSql =
                @"SELECT STI_ID, STI.STL_ID, Barcode, STI.Notes, STI.DateCreated, STI.CreatedBy, STI.DateCompleted, STI.CompletedBy, 
                        Isbn, Title, Author, LibraryCode, LocnCode, CatStsCode 
                        FROM StockTakeInput STI 
                        LEFT JOIN StockTakeLocation STL ON STI.STL_ID = STL.STL_ID 
                        LEFT JOIN IntlStockTake IST ON STL.ST_ID = IST.ST_ID AND STI.Barcode = IST.Item_Barcode 
                        WHERE STI.STL_ID = @STL_ID;";
            
            var list = new List<StockTakeInputViewModel>();
            using (var command = CreateOleDbCommand(selectSql))
            {
                command.Parameters.AddWithValue("@STL_ID", stlId);
                var dataReader = command.ExecuteReader();
                // The query has no ORDER BY, so rows come back in the provider's order; the list
                // is empty, not null, when the location has no inputs.
                while (dataReader.Read())
                {
                    list.Add(DataReaderMapToModel(dataReader));
                }
                dataReader.Close();
            }

            return list;
        }

        public StockTakeInputViewModel Get(long stiId)
        {
            const string selectSql =
                @"SELECT STI_ID, STI.STL_ID, Barcode, STI.Notes, STI.DateCreated, STI.CreatedBy, STI.DateCompleted, STI.CompletedBy, 
                        Isbn, Title, Author, LibraryCode, LocnCode, CatStsCode 
                        FROM StockTakeInput STI 
                        LEFT JOIN StockTakeLocation STL ON STI.STL_ID = STL.STL_ID 
                        LEFT JOIN IntlStockTake IST ON STL.ST_ID = IST.ST_ID AND STI.Barcode = IST.Item_Barcode 
                        WHERE STI.STI_ID = @STI_ID;";
        
            StockTakeInputViewModel viewModel = null;
            using (var command = CreateOleDbCommand(selectSql))
            {
                command.Parameters.AddWithValue("@STI_ID", stiId);
                var dataReader = command.ExecuteReader();
                // Only the first joined row is used, so duplicate IntlStockTake matches collapse
                // to one view model.
                if (dataReader.Read())
                {
                    viewModel = DataReaderMapToModel(dataReader);
                }
                dataReader.Close();
            }

            return viewModel;
        }

        /// <summary>
        /// Maps the eight StockTakeInput columns the same way as the input repository's mapper,
        /// then reads the joined columns with as-casts, which give null where the LEFT JOIN found
        /// no match.
        /// </summary>
        private StockTakeInputViewModel DataReaderMapToModel(OleDbDataReader dataReader)
        {
            return new StockTakeInputViewModel
            {
                StiId = Convert.ToInt64(dataReader["STI_ID"]),
                StlId = Convert.ToInt64(dataReader["STL_ID"]),
                Barcode = (string)dataReader["Barcode"],
                Notes = dataReader["Notes"] as string,
                DateCreated = (DateTime)dataReader["DateCreated"],
                CreatedBy = (string)dataReader["CreatedBy"],
                DateCompleted = dataReader["DateCompleted"] as DateTime?,
                CompletedBy = dataReader["CompletedBy"] as string,

                Isbn = dataReader["Isbn"] as string,
                Title = dataReader["Title"] as string,
                Author = dataReader["Author"] as string,
                LibraryCode = dataReader["LibraryCode"] as string,
                LocnCode = dataReader["LocnCode"] as string,
                CatStsCode = dataReader["CatStsCode"] as string
            };
        }
    }
}
