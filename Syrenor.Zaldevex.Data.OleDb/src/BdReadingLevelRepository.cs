/*
 * Provides insert, read, update and delete access to the ABRA_BD_READING_LEVEL table, mapping each
 * row to a BdReadingLevel keyed on LEVEL_NO. Both read paths hand the current reader row to
 * DataReaderMapToModel. Insert and Update bind model properties as positional OleDb parameters
 * whose order must track the SQL text. Each call opens and disposes its own command on the
 * connection held by the base class, so calls need no particular order.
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
    public class BdReadingLevelRepository : BaseRepository, IBdReadingLevelRepository
    {
        public BdReadingLevelRepository(OleDbConnection connection) : base(connection)
        {
        }

        public IEnumerable<BdReadingLevel> GetAll()
        {
            var readingLevelList = new List<BdReadingLevel>();
            // Returns every row, with no filter on DELETED_IND and no ORDER BY; an empty table
            // gives an empty list.
            using (var command = CreateOleDbCommand("SELECT * FROM ABRA_BD_READING_LEVEL"))
            {
                var reader = command.ExecuteReader();
                while (reader.Read())
                {
                    readingLevelList.Add(DataReaderMapToModel(reader));
                }
                reader.Close();
            }

            return readingLevelList;
        }

        public BdReadingLevel Get(string levelNo)
        {
            using (var command = CreateOleDbCommand(@"SELECT * FROM ABRA_BD_READING_LEVEL WHERE LEVEL_NO = @LEVEL_NO"))
            {
                command.Parameters.AddWithValue("@LEVEL_NO", levelNo);

                using (var reader = command.ExecuteReader())
                {
                    // Only the first row for the LEVEL_NO is mapped, and the return happens inside
                    // the using block so the reader stays open while mapping; with no match,
                    // control falls through to return null.
                    if (reader.Read())
                        return DataReaderMapToModel(reader);

                    reader.Close();
                }
            }
            return null;
        }

        public void Insert(BdReadingLevel bdReadingLevel)
        {
            using (var command = CreateOleDbCommand(
                @"INSERT INTO ABRA_BD_READING_LEVEL ([LEVEL_NO], [LEVEL_NAME], [YEAR_CODE], [COLOUR], [SORT_ORDER], 
                    [DELETED_IND], [DATE_CREATED], [CREATED_BY])
                VALUES (@LEVEL_NO, @LEVEL_NAME, @YEAR_CODE, @COLOUR, @SORT_ORDER, 
                    @DELETED_IND, @DATE_CREATED, @CREATED_BY);"))
            {
                // Values bind by position, so these calls follow the column order of the VALUES
                // list. LevelNo, LevelName, YearCode and Colour pass through as they are, with no
                // blank-to-NULL conversion or length handling.
                command.Parameters.AddWithValue("@LEVEL_NO", bdReadingLevel.LevelNo);
                command.Parameters.AddWithValue("@LEVEL_NAME", bdReadingLevel.LevelName);
                command.Parameters.AddWithValue("@YEAR_CODE", bdReadingLevel.YearCode);
                command.Parameters.AddWithValue("@COLOUR", bdReadingLevel.Colour);
                // A null SortOrder is written as DBNull.Value, which DataReaderMapToModel reads
                // back as null.
                command.Parameters.AddWithValue("@SORT_ORDER", bdReadingLevel.SortOrder ?? (object)DBNull.Value);
                command.Parameters.AddWithValue("@DELETED_IND", bdReadingLevel.DeletedInd);
                command.Parameters.AddWithValue("@DATE_CREATED", bdReadingLevel.DateCreated.GetDateTimeWithoutMilliseconds());
                command.Parameters.AddWithValue("@CREATED_BY", bdReadingLevel.CreatedBy.Truncate(30));

                command.ExecuteNonQueryErrorIfNoRows();
            }
        }

        public void Update(BdReadingLevel bdReadingLevel)
        {
            using (var command = CreateOleDbCommand(
                @"UPDATE ABRA_BD_READING_LEVEL SET LEVEL_NAME = @LEVEL_NAME, YEAR_CODE = @YEAR_CODE,
                    COLOUR = @COLOUR, SORT_ORDER = @SORT_ORDER, 
                    DELETED_IND = @DELETED_IND, 
                    LAST_UPDATED = @LAST_UPDATED, UPDATED_BY = @UPDATED_BY
                    WHERE LEVEL_NO = @LEVEL_NO;"))
            {

                // The SET values and the audit pair are bound in statement order, with LEVEL_NO
                // last for the WHERE clause; reordering these calls would shift values into the
                // wrong columns.
                command.Parameters.AddWithValue("@LEVEL_NAME", bdReadingLevel.LevelName);
                command.Parameters.AddWithValue("@YEAR_CODE", bdReadingLevel.YearCode);
                command.Parameters.AddWithValue("@COLOUR", bdReadingLevel.Colour);
                command.Parameters.AddWithValue("@SORT_ORDER", bdReadingLevel.SortOrder ?? (object)DBNull.Value);
                command.Parameters.AddWithValue("@DELETED_IND", bdReadingLevel.DeletedInd);
                command.Parameters.AddWithValue("@LAST_UPDATED", bdReadingLevel.LastUpdated.GetDateTimeWithoutMilliseconds());
                command.Parameters.AddWithValue("@UPDATED_BY", bdReadingLevel.UpdatedBy.Truncate(30));
                command.Parameters.AddWithValue("@LEVEL_NO", bdReadingLevel.LevelNo);

                command.ExecuteNonQueryErrorIfNoRows();
            }
        }

        public void Delete(string levelNo)
        {
            const string queryString = "DELETE FROM ABRA_BD_READING_LEVEL WHERE LEVEL_NO = @LEVEL_NO";

            using (var command = CreateOleDbCommand(queryString))
            {
                command.Parameters.AddWithValue("@LEVEL_NO", levelNo);
                // The row count is ignored, so an unknown LEVEL_NO deletes nothing and returns
                // normally.
                command.ExecuteNonQuery();
            }
        }
        /// <summary>
        /// LEVEL_NO, YEAR_CODE, COLOUR and DELETED_IND are cast directly and throw on NULL, and
        /// COLOUR must be boxed as Int32. SORT_ORDER is read with as int?, so here it is null both
        /// for DBNull and for any value not boxed as Int32, such as an Int16 3.
        /// </summary>
        BdReadingLevel DataReaderMapToModel(OleDbDataReader reader)
        {
            var bdReadingLevel = new BdReadingLevel
            {
                LevelNo = (string)reader["LEVEL_NO"],
                LevelName = reader["LEVEL_NAME"] as string,
                YearCode = (string)reader["YEAR_CODE"],
                Colour = (int)reader["COLOUR"],
                SortOrder = reader["SORT_ORDER"] as int?,
                DeletedInd = (bool)reader["DELETED_IND"],
                DateCreated = reader["DATE_CREATED"] as DateTime?,
                CreatedBy = reader["CREATED_BY"] as string,
                LastUpdated = reader["LAST_UPDATED"] as DateTime?,
                UpdatedBy = reader["UPDATED_BY"] as string,
            };
            return bdReadingLevel;
        }
    }
}
