/*
 * Maps ABRA_BD_YEAR rows, keyed on YEAR_CODE, to and from BdYear objects. Reads flow through
 * DataReaderMapToModel. Insert and Update follow the same rules for turning blank strings and null
 * numbers into database NULLs. Nothing here checks YEAR_CODE_NEXT against other rows. Every method
 * builds and disposes its own command on the connection passed to the base class.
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
    public class BdYearRepository : BaseRepository, IBdYearRepository
    {
        public BdYearRepository(OleDbConnection connection) : base(connection)
        {
        }

        public IEnumerable<BdYear> GetAll()
        {
            var yearList = new List<BdYear>();
            // Returns every row in provider order, with no filter on DELETED_IND; an empty table
            // yields an empty list.
            using (var command = CreateOleDbCommand("SELECT * FROM ABRA_BD_YEAR"))
            {
                var reader = command.ExecuteReader();
                while (reader.Read())
                {
                    yearList.Add(DataReaderMapToModel(reader));
                }
                reader.Close();
            }

            return yearList;
        }

        public BdYear Get(string yearCode)
        {
            BdYear year = null;
            using (var command = CreateOleDbCommand("SELECT * FROM ABRA_BD_YEAR where YEAR_CODE = @YEAR_CODE"))
            {
                command.Parameters.AddWithValue("@YEAR_CODE", yearCode);

                var reader = command.ExecuteReader();
                // Only the first matching row is mapped; with no match, year stays null and null
                // is returned.
                if (reader.Read())
                {
                    year = DataReaderMapToModel(reader);
                }
                reader.Close();
            }

            return year;
        }

        public void Insert(BdYear bdYear)
        {
            using (var command = CreateOleDbCommand(
                @"INSERT INTO ABRA_BD_YEAR ([YEAR_CODE], [DESCRIPTION], [YEAR_CODE_NEXT], [YEAR_NO], [SORT_ORDER], 
                    [DELETED_IND], [DATE_CREATED], [CREATED_BY])
                VALUES (@YEAR_CODE, @DESCRIPTION, @YEAR_CODE_NEXT, @YEAR_NO, @SORT_ORDER, 
                    @DELETED_IND, @DATE_CREATED, @CREATED_BY);"))
            {
                // Positional OleDb binding means these calls must match the VALUES order; YearCode
                // is sent unchanged, with no truncation.
                command.Parameters.AddWithValue("@YEAR_CODE", bdYear.YearCode);
                // Null, empty or whitespace-only text such as " " is stored as NULL, for both
                // DESCRIPTION and YEAR_CODE_NEXT, so a blank next-year code reads back as null.
                command.Parameters.AddWithValue("@DESCRIPTION", string.IsNullOrWhiteSpace(bdYear.Description) ? DBNull.Value : (object)bdYear.Description);
                command.Parameters.AddWithValue("@YEAR_CODE_NEXT", string.IsNullOrWhiteSpace(bdYear.YearCodeNext) ? DBNull.Value : (object)bdYear.YearCodeNext);
                // YearNo and SortOrder become NULL when unset; the object cast lets ?? combine a
                // short with DBNull.Value.
                command.Parameters.AddWithValue("@YEAR_NO", bdYear.YearNo ?? (object)DBNull.Value);
                command.Parameters.AddWithValue("@SORT_ORDER", bdYear.SortOrder ?? (object)DBNull.Value);
                command.Parameters.AddWithValue("@DELETED_IND", bdYear.DeletedInd);
                command.Parameters.AddWithValue("@DATE_CREATED", bdYear.DateCreated.GetDateTimeWithoutMilliseconds());
                command.Parameters.AddWithValue("@CREATED_BY", bdYear.CreatedBy.Truncate(30));
                command.ExecuteNonQueryErrorIfNoRows();
            }
        }

        public void Update(BdYear bdYear)
        {
            using (var command = CreateOleDbCommand(
                @"UPDATE ABRA_BD_YEAR SET DESCRIPTION = @DESCRIPTION, 
                    YEAR_CODE_NEXT = @YEAR_CODE_NEXT, YEAR_NO = @YEAR_NO, SORT_ORDER = @SORT_ORDER, 
                    DELETED_IND = @DELETED_IND, 
                    LAST_UPDATED = @LAST_UPDATED, UPDATED_BY = @UPDATED_BY
                    WHERE YEAR_CODE = @YEAR_CODE;"))
            {
                // These lines apply the same blank-to-NULL and null-number rules as Insert, so a
                // value saved by either method reads back the same way.
                command.Parameters.AddWithValue("@DESCRIPTION", string.IsNullOrWhiteSpace(bdYear.Description) ? DBNull.Value : (object)bdYear.Description);
                command.Parameters.AddWithValue("@YEAR_CODE_NEXT", string.IsNullOrWhiteSpace(bdYear.YearCodeNext) ? DBNull.Value : (object)bdYear.YearCodeNext);
                command.Parameters.AddWithValue("@YEAR_NO", bdYear.YearNo ?? (object)DBNull.Value);
                command.Parameters.AddWithValue("@SORT_ORDER", bdYear.SortOrder ?? (object)DBNull.Value);
                command.Parameters.AddWithValue("@DELETED_IND", bdYear.DeletedInd);
                command.Parameters.AddWithValue("@LAST_UPDATED", bdYear.LastUpdated.GetDateTimeWithoutMilliseconds());
                command.Parameters.AddWithValue("@UPDATED_BY", bdYear.UpdatedBy.Truncate(30));
                // Bound last to fill the WHERE placeholder. Update changes the row that matches
                // this code and never changes the code itself.
                command.Parameters.AddWithValue("@YEAR_CODE", bdYear.YearCode);

                command.ExecuteNonQueryErrorIfNoRows();
            }
        }

        public void Delete(string yearCode)
        {
            const string queryString = "DELETE FROM ABRA_BD_YEAR WHERE YEAR_CODE = @YEAR_CODE";

            using (var command = CreateOleDbCommand(queryString))
            {
                command.Parameters.AddWithValue("@YEAR_CODE", yearCode);
                // The row count is discarded, so deleting an absent year code returns normally.
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// YEAR_CODE and DELETED_IND are cast directly and throw on NULL; the rest use as, so
        /// DBNull gives null. YEAR_NO and SORT_ORDER must come back boxed as Int16; a value boxed
        /// otherwise, for example an Int32 7, maps to null.
        /// </summary>
        BdYear DataReaderMapToModel(OleDbDataReader reader)
        {
            return new BdYear
            {
                YearCode = (string)reader["YEAR_CODE"],
                Description = reader["DESCRIPTION"] as string,
                YearCodeNext = reader["YEAR_CODE_NEXT"] as string,
                YearNo = reader["YEAR_NO"] as short?,
                SortOrder = reader["SORT_ORDER"] as short?,
                DeletedInd = (bool)reader["DELETED_IND"],
                DateCreated = reader["DATE_CREATED"] as DateTime?,
                CreatedBy = reader["CREATED_BY"] as string,
                LastUpdated = reader["LAST_UPDATED"] as DateTime?,
                UpdatedBy = reader["UPDATED_BY"] as string,
            };
        }
    }
}
