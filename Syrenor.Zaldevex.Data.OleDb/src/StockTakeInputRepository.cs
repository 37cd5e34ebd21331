/*
 * Reads and writes rows of the StockTakeInput table through the OleDbConnection passed to the base
 * class, using one parameterized command per call. Insert and Update turn blank Notes and
 * CompletedBy values, and a null DateCompleted, into DBNull before binding. The shared
 * DataReaderMapToModel turns those NULLs back into null properties, so a whitespace-only note
 * comes back as null. Get and GetByBarcode both use that mapper and return null when no row
 * matches, and Insert returns the new key by asking for @@IDENTITY right after the insert.
 */
using Syrenor.Zaldevex.Data.OleDb.Base;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;
using Syrenor.Lib.Common.Extensions;
using System;
using System.Data.OleDb;

namespace Syrenor.Zaldevex.Data.OleDb
{
    public class StockTakeInputRepository : BaseRepository, IStockTakeInputRepository
    {
        public StockTakeInputRepository(OleDbConnection connection) 
            : base(connection)
        {
        }

        public long Insert(StockTakeInput stockTakeInput)
        {
            const string insertSql = 
                @"INSERT INTO StockTakeInput (STL_ID, Barcode, Notes, DateCreated, CreatedBy, DateCompleted, CompletedBy) 
                VALUES(@STL_ID, @Barcode, @Notes, @DateCreated, @CreatedBy, @DateCompleted, @CompletedBy);";
            const string identitySql = "SELECT @@IDENTITY;";

            //STL_ID; Barcode; Notes; DateCreated; CreatedBy; DateCompleted; CompletedBy
            using (MyOleDbCommand command = CreateOleDbCommand(insertSql))
            {
                // OleDb binds these parameters by position, not by name, so they are added in the
                // same order as the placeholders in the VALUES list.
                command.Parameters.AddWithValue("@STL_ID", stockTakeInput.StlId);
                command.Parameters.AddWithValue("@Barcode", stockTakeInput.Barcode);
                // Null, empty or whitespace-only notes, for example "  ", are stored as NULL
                // rather than as text.
                command.Parameters.AddWithValue("@Notes", string.IsNullOrWhiteSpace(stockTakeInput.Notes) ? (object)DBNull.Value : stockTakeInput.Notes);
                command.Parameters.AddWithValue("@DateCreated", stockTakeInput.DateCreated.GetDateTimeWithoutMilliseconds());
                command.Parameters.AddWithValue("@CreatedBy", stockTakeInput.CreatedBy.Truncate(30));
                // Casting the value to object gives both branches of the conditional the same
                // type; a null DateCompleted becomes a NULL column.
                command.Parameters.AddWithValue("@DateCompleted", stockTakeInput.DateCompleted == null ? DBNull.Value : (object)stockTakeInput.DateCompleted.GetDateTimeWithoutMilliseconds());
                command.Parameters.AddWithValue("@CompletedBy", string.IsNullOrWhiteSpace(stockTakeInput.CompletedBy) ? (object)DBNull.Value : stockTakeInput.CompletedBy.Truncate(30));

                command.ExecuteNonQuery();
                
                command.CommandText = identitySql;
                // ExecuteScalar returns the identity as a boxed number whose type is chosen by the
                // provider, so it is turned into text and parsed into a long.
                return long.Parse(command.ExecuteScalar().ToString());
            }

        }

        /// <summary>
        /// Builds a model from the current reader row by column name. The key columns go through
        /// Convert.ToInt64, so any integer width is accepted. Barcode, DateCreated and CreatedBy
        /// are cast directly and throw if the column is NULL, while the as-casts give null for a
        /// NULL Notes, DateCompleted or CompletedBy.
        /// </summary>
        private StockTakeInput DataReaderMapToModel(OleDbDataReader dataReader)
        {
            return new StockTakeInput
            {
                StiId = Convert.ToInt64(dataReader["STI_ID"]),
                StlId = Convert.ToInt64(dataReader["STL_ID"]),
                Barcode = (string)dataReader["Barcode"],
                Notes = dataReader["Notes"] as string,
                DateCreated = (DateTime)dataReader["DateCreated"],
                CreatedBy = (string)dataReader["CreatedBy"],
                DateCompleted = dataReader["DateCompleted"] as DateTime?,
                CompletedBy = dataReader["CompletedBy"] as string
            };
        }

        /// <summary>
        /// Rewrites every column except STI_ID, DateCreated and CreatedBy, which keep the values
        /// written by Insert. A STI_ID that matches no row changes nothing and raises no error
        /// here.
        /// </summary>
        public void Update(StockTakeInput stockTakeInput)
        {
            const string updateSql =
                @"UPDATE StockTakeInput 
                SET STL_ID = @STL_ID, Barcode = @Barcode, Notes = @Notes, DateCompleted = @DateCompleted, CompletedBy = @CompletedBy 
                WHERE STI_ID = @STI_ID;";
            
            using (MyOleDbCommand command = CreateOleDbCommand(updateSql))
            {
                command.Parameters.AddWithValue("@STL_ID", stockTakeInput.StlId);
                command.Parameters.AddWithValue("@Barcode", stockTakeInput.Barcode);
                command.Parameters.AddWithValue("@Notes", string.IsNullOrWhiteSpace(stockTakeInput.Notes) ? (object)DBNull.Value : stockTakeInput.Notes);
                command.Parameters.AddWithValue("@DateCompleted", stockTakeInput.DateCompleted == null ? DBNull.Value : (object)stockTakeInput.DateCompleted.GetDateTimeWithoutMilliseconds());
                command.Parameters.AddWithValue("@CompletedBy", string.IsNullOrWhiteSpace(stockTakeInput.CompletedBy) ? (object)DBNull.Value : stockTakeInput.CompletedBy.Truncate(30));
                // The key is bound last because its placeholder is the last one in the statement.
                command.Parameters.AddWithValue("@STI_ID", stockTakeInput.StiId);

                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// A key with no matching row deletes nothing and raises no error.
        /// </summary>
        public void Delete(long stiId)
        {
            const string deleteSql = "DELETE FROM StockTakeInput WHERE STI_ID = @STI_ID;";

            using (MyOleDbCommand command = CreateOleDbCommand(deleteSql))
            {
                command.Parameters.AddWithValue("@STI_ID", stiId);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Returns the first matching row or null. The query has no ORDER BY, so if several inputs
        /// share a barcode, which one comes back depends on the provider.
        /// </summary>
        public StockTakeInput GetByBarcode(string barcode)
        {
            const string selectSql = "SELECT STI_ID, STL_ID, Barcode, Notes, DateCreated, CreatedBy, DateCompleted, CompletedBy FROM StockTakeInput WHERE Barcode = @Barcode;";

            StockTakeInput stockTakeInput = null;

            using (MyOleDbCommand command = CreateOleDbCommand(selectSql))
            {
                command.Parameters.AddWithValue("@Barcode", barcode);
                OleDbDataReader dataReader = command.ExecuteReader();
                if (dataReader.Read())
                {
                    stockTakeInput = DataReaderMapToModel(dataReader);
                }
                // The reader is closed before the command is disposed at the end of the using
                // block.
                dataReader.Close();
            }

            return stockTakeInput;
        }

        /// <summary>
        /// Removes every input recorded against one location; finding no matching rows is not an
        /// error.
        /// </summary>
        public void DeleteAllForLocation(long stlId)
        {
            const string deleteSql = "DELETE FROM StockTakeInput WHERE STL_ID = @STL_ID;";

            using (MyOleDbCommand command = CreateOleDbCommand(deleteSql))
            {
                command.Parameters.AddWithValue("@STL_ID", stlId);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Looks up a single input by its key and returns null when none exists.
        /// </summary>
        public StockTakeInput Get(long stiId)
        {
            const string selectSql = "SELECT STI_ID, STL_ID, Barcode, Notes, DateCreated, CreatedBy, DateCompleted, CompletedBy FROM StockTakeInput WHERE STI_ID = @STI_ID;";

            StockTakeInput stockTakeInput = null;
             
            using (MyOleDbCommand command = CreateOleDbCommand(selectSql))
            {
                command.Parameters.AddWithValue("@STI_ID", stiId);
                OleDbDataReader dataReader = command.ExecuteReader();
                if (dataReader.Read())
                {
                    stockTakeInput = DataReaderMapToModel(dataReader);
                }
                dataReader.Close();
            }

            return stockTakeInput;
        }
    }
}
