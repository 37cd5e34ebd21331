/*
 * Reads and writes StockTakeLocation rows. The three read methods share one SELECT that adds
 * InputCount, a correlated subquery counting the StockTakeInput rows with the same STL_ID, so a
 * location with no inputs reports 0. GetAllUnprocessed adds a ProcessedInd = FALSE filter, and Get
 * filters on the key. Insert returns the new key through @@IDENTITY on the same command. Insert
 * and Update store blank Notes and CompletedBy values, and a null DateCompleted, as NULL.
 */
using Syrenor.Zaldevex.Data.OleDb.Base;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;
using Syrenor.Lib.Common.Extensions;
using System;
using System.Collections.Generic;
using System.Data.OleDb;

namespace Syrenor.Zaldevex.Data.OleDb
{
    public class StockTakeLocationRepository : BaseRepository, IStockTakeLocationRepository
    {
        public StockTakeLocationRepository(OleDbConnection connection) 
            : base(connection)
        {
        }

        /// <summary>
        /// Returns every location, processed or not, each with its input count; the list is empty,
        /// not null, when the table has no rows.
        /// </summary>
        public IEnumerable<StockTakeLocation> GetAll()
        {
            const string selectSql =
            @"SELECT STL_ID, LibraryCode, LocnCode, ProcessedInd, Notes, STL.DateCreated, STL.CreatedBy, STL.DateCompleted, STL.CompletedBy, 
              (SELECT Count(STI.STI_ID) FROM StockTakeInput STI WHERE STI.STL_ID = STL.STL_ID) AS InputCount 
              FROM StockTakeLocation STL;";

            var list = new List<StockTakeLocation>();
            using (var command = CreateOleDbCommand(selectSql))
            {
                var dataReader = command.ExecuteReader();
                while (dataReader.Read())
                {
                    list.Add(DataReaderMapToModel(dataReader));
                }
                dataReader.Close();
            }

            return list;
        }

        /// <summary>
        /// Runs the same query as GetAll, limited to rows whose ProcessedInd is FALSE.
        /// </summary>
        public IEnumerable<StockTakeLocation> GetAllUnprocessed()
        {
            const string selectSql =
                @"SELECT STL_ID, LibraryCode, LocnCode, ProcessedInd, Notes, STL.DateCreated, STL.CreatedBy, STL.DateCompleted, STL.CompletedBy, 
                  (SELECT Count(STI.STI_ID) FROM StockTakeInput STI WHERE STI.STL_ID = STL.STL_ID) AS InputCount 
                  FROM StockTakeLocation STL WHERE ProcessedInd = FALSE;";

            var list = new List<StockTakeLocation>();
            using (var command = CreateOleDbCommand(selectSql))
            {
                var dataReader = command.ExecuteReader();
                while (dataReader.Read())
                {
                    list.Add(DataReaderMapToModel(dataReader));
                }
                dataReader.Close();
            }

            return list;
        }

        public long Insert(StockTakeLocation stockTakeLocation)
        {
            const string insertSql = 
                @"INSERT INTO StockTakeLocation (LibraryCode, LocnCode, ProcessedInd, Notes, DateCreated, CreatedBy, DateCompleted, CompletedBy) 
                VALUES(@LibraryCode, @LocnCode, @ProcessedInd, @Notes, @DateCreated, @CreatedBy, @DateCompleted, @CompletedBy);";
            const string identitySql = "SELECT @@IDENTITY;";

            using (MyOleDbCommand command = CreateOleDbCommand(insertSql))
            {
                command.Parameters.AddWithValue("@LibraryCode", stockTakeLocation.LibraryCode);
                command.Parameters.AddWithValue("@LocnCode", stockTakeLocation.LocnCode);
                // ProcessedInd is bound as it stands, with no DBNull mapping.
                command.Parameters.AddWithValue("@ProcessedInd", stockTakeLocation.ProcessedInd);
                command.Parameters.AddWithValue("@Notes", string.IsNullOrWhiteSpace(stockTakeLocation.Notes) ? (object)DBNull.Value : stockTakeLocation.Notes);
                command.Parameters.AddWithValue("@DateCreated", stockTakeLocation.DateCreated.GetDateTimeWithoutMilliseconds());
                command.Parameters.AddWithValue("@CreatedBy", stockTakeLocation.CreatedBy.Truncate(30));
                command.Parameters.AddWithValue("@DateCompleted", stockTakeLocation.DateCompleted == null ? DBNull.Value : (object)stockTakeLocation.DateCompleted.GetDateTimeWithoutMilliseconds());
                command.Parameters.AddWithValue("@CompletedBy", string.IsNullOrWhiteSpace(stockTakeLocation.CompletedBy) ? (object)DBNull.Value : stockTakeLocation.CompletedBy.Truncate(30));

                command.ExecuteNonQuery();
                
                command.CommandText = identitySql;
                // The identity is boxed in a numeric type chosen by the provider, so it is parsed
                // from its text form into a long.
                return long.Parse(command.ExecuteScalar().ToString());
            }

        }

        /// <summary>
        /// Maps one row by column name. A NULL ProcessedInd reads as false through the nullable
        /// as-cast, while LibraryCode, LocnCode, DateCreated and CreatedBy are cast directly and
        /// throw on NULL. InputCount is unboxed straight to int, so this works only while the
        /// provider returns Count as a 32-bit integer.
        /// </summary>
        private StockTakeLocation DataReaderMapToModel(OleDbDataReader dataReader)
        {
            return new StockTakeLocation
            {
                StlId = Convert.ToInt64(dataReader["STL_ID"]),
                LibraryCode = (string)dataReader["LibraryCode"],
                LocnCode = (string)dataReader["LocnCode"],
                ProcessedInd = (dataReader["ProcessedInd"] as bool?) ?? false,
                Notes = dataReader["Notes"] as string,
                DateCreated = (DateTime)dataReader["DateCreated"],
                CreatedBy = (string) dataReader["CreatedBy"],
                DateCompleted = dataReader["DateCompleted"] as DateTime?,
                CompletedBy = dataReader["CompletedBy"] as string,
                InputCount = (int)dataReader["InputCount"]
            };
        }

        /// <summary>
        /// Overwrites every stored column except STL_ID, DateCreated and CreatedBy; InputCount is
        /// derived and never written. An unknown STL_ID updates nothing and raises no error.
        /// </summary>
        public void Update(StockTakeLocation stockTakeLocation)
        {
            const string updateSql =
                @"UPDATE StockTakeLocation 
                SET LibraryCode = @LibraryCode, LocnCode = @LocnCode, ProcessedInd = @ProcessedInd, 
                    Notes = @Notes, DateCompleted = @DateCompleted, CompletedBy = @CompletedBy 
                WHERE STL_ID = @STL_ID;";
            
            using (MyOleDbCommand command = CreateOleDbCommand(updateSql))
            {
                command.Parameters.AddWithValue("@LibraryCode", stockTakeLocation.LibraryCode);
                command.Parameters.AddWithValue("@LocnCode", stockTakeLocation.LocnCode);
                command.Parameters.AddWithValue("@ProcessedInd", stockTakeLocation.ProcessedInd);
                command.Parameters.AddWithValue("@Notes", string.IsNullOrWhiteSpace(stockTakeLocation.Notes) ? (object)DBNull.Value : stockTakeLocation.Notes);
                command.Parameters.AddWithValue("@DateCompleted", stockTakeLocation.DateCompleted == null ? DBNull.Value : (object)stockTakeLocation.DateCompleted.GetDateTimeWithoutMilliseconds());
                command.Parameters.AddWithValue("@CompletedBy", string.IsNullOrWhiteSpace(stockTakeLocation.CompletedBy) ? (object)DBNull.Value : stockTakeLocation.CompletedBy.Truncate(30));
                // The key is bound last to match the WHERE placeholder, which follows the SET
                // placeholders.
                command.Parameters.AddWithValue("@STL_ID", stockTakeLocation.StlId);

                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Deletes only the location row; the StockTakeInput rows that point at it are removed
        /// separately by StockTakeInputRepository.DeleteAllForLocation.
        /// </summary>
        public void Delete(long stlId)
        {
            const string deleteSql = "DELETE FROM StockTakeLocation WHERE STL_ID = @STL_ID;";

            using (MyOleDbCommand command = CreateOleDbCommand(deleteSql))
            {
                command.Parameters.AddWithValue("@STL_ID", stlId);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Returns the location with its input count, or null when the key is not found.
        /// </summary>
        public StockTakeLocation Get(long stlId)
        {
            const string selectSql =
            @"SELECT STL_ID, LibraryCode, LocnCode, ProcessedInd, Notes, STL.DateCreated, STL.CreatedBy, STL.DateCompleted, STL.CompletedBy, 
              (SELECT Count(STI.STI_ID) FROM StockTakeInput STI WHERE STI.STL_ID = STL.STL_ID) AS InputCount 
              FROM StockTakeLocation STL WHERE STL_ID = @STL_ID;";

            StockTakeLocation stockTakeLocation = null;
             
            using (MyOleDbCommand command = CreateOleDbCommand(selectSql))
            {
                command.Parameters.AddWithValue("@STL_ID", stlId);
                OleDbDataReader dataReader = command.ExecuteReader();
                if (dataReader.Read())
                {
                    stockTakeLocation = DataReaderMapToModel(dataReader);
                }
                dataReader.Close();
            }

            return stockTakeLocation;
        }
    }
}
