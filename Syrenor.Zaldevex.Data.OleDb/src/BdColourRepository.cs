/*
 * Reads and writes rows of the Bd_Colour table, using the ColourCode text column as the key, over
 * the connection passed to the base class. GetAll and Get map rows through FromReader. Insert,
 * Update and Delete each run one parameterised command whose ? placeholders OleDb fills by
 * position, so parameter order must follow the SQL. All three writes use plain ExecuteNonQuery and
 * none checks how many rows it touched, so an Update or Delete for an unknown code completes
 * silently.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using Syrenor.Zaldevex.Data.OleDb.Base;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;
using Syrenor.Lib.Common.Extensions;

namespace Syrenor.Zaldevex.Data.OleDb
{
    /// <summary>
    /// Repository for BdColour in the OleDb database.
    /// </summary>
    public class BdColourRepository : BaseRepository, IBdColourRepository
    {
        public BdColourRepository(OleDbConnection connection) : base(connection)
        {
        }

        /// <summary>
        /// The SELECT has no ORDER BY, so rows come back in the database's order. An empty table
        /// yields an empty sequence.
        /// </summary>
        public IEnumerable<BdColour> GetAll()
        {
            var items = new List<BdColour>();

            const string cmdText = @"SELECT * FROM Bd_Colour";
            using (var cmd = CreateOleDbCommand(cmdText))
            {
                var rdr = cmd.ExecuteReader();

                while (rdr.Read())
                {
                    items.Add(FromReader(rdr));
                }

                rdr.Close();
            }

            return items;
        }

        /// <summary>
        /// Returns the first row with this code, or null when none matches.
        /// </summary>
        public BdColour Get(string colourCode)
        {
            const string cmdText = @"SELECT * FROM Bd_Colour WHERE ColourCode = ?";
            using (var cmd = CreateOleDbCommand(cmdText))
            {
                cmd.Parameters.AddWithValue("?", colourCode);

                using (var rdr = cmd.ExecuteReader())
                {
                    if (rdr.Read())
                    {
                        // Returning from inside the if still closes the reader, because the
                        // using blocks dispose both the reader and the command.
                        return FromReader(rdr);
                    }

                    // Reached only when no row was read. The using block would close the reader
                    // anyway.
                    rdr.Close();
                }
            }

            return null;
        }

        /// <summary>
        /// Writes six columns through six placeholders. LastUpdated and UpdatedBy are not set on
        /// insert.
        /// </summary>
        public void Insert(BdColour bdColour)
        {
            const string insertSql = @"INSERT INTO Bd_Colour ("
                                     + "ColourCode, "
                                     + "ColourNo, "
                                     + "SortOrder, "
                                     + "DeletedInd, "
                                     + "DateCreated, "
                                     + "CreatedBy"
                                     + ") "
                                     + "VALUES (?, ?, ?, ?, ?, ?)"
                ;

            using (var cmd = CreateOleDbCommand(insertSql))
            {
                cmd.Parameters.AddWithValue("@ColourCode", bdColour.ColourCode);
                cmd.Parameters.AddWithValue("@ColourNo", bdColour.ColourNo);
                // A missing SortOrder is stored as NULL rather than zero.
                cmd.Parameters.AddWithValue("@SortOrder", bdColour.SortOrder.HasValue ? (object)bdColour.SortOrder : DBNull.Value);
                cmd.Parameters.AddWithValue("@DeletedInd", bdColour.DeletedInd);
                cmd.Parameters.AddWithValue("@DateCreated", bdColour.DateCreated.GetDateTimeWithoutMilliseconds());
                cmd.Parameters.AddWithValue("@CreatedBy", bdColour.CreatedBy.Truncate(30));

                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// ColourCode is matched in WHERE and never set, so the key cannot be renamed here.
        /// DateCreated and CreatedBy are not touched.
        /// </summary>
        public void Update(BdColour bdColour)
        {
            // Update
            const string updateSql = @"UPDATE Bd_Colour SET "
                                     + "ColourNo = ?, "
                                     + "SortOrder = ?, "
                                     + "DeletedInd = ?, "
                                     + "LastUpdated = ?, "
                                     + "UpdatedBy = ? "
                                     + "WHERE ColourCode = ?"
                ;

            // Create an OleDb Database Command
            using (var cmd = CreateOleDbCommand(updateSql))
            {
                cmd.Parameters.AddWithValue("@ColourNo", bdColour.ColourNo);
                cmd.Parameters.AddWithValue("@SortOrder", bdColour.SortOrder.HasValue ? (object)bdColour.SortOrder : DBNull.Value);
                cmd.Parameters.AddWithValue("@DeletedInd", bdColour.DeletedInd);
                cmd.Parameters.AddWithValue("@LastUpdated", bdColour.LastUpdated.GetDateTimeWithoutMilliseconds());
                cmd.Parameters.AddWithValue("@UpdatedBy", bdColour.UpdatedBy.Truncate(30));
                // Bound last because the WHERE placeholder is the final ? in updateSql.
                cmd.Parameters.AddWithValue("@ColourCode", bdColour.ColourCode);

                cmd.ExecuteNonQuery();
            }
        }

        public void Delete(string colourCode)
        {
            const string deleteSql = @"DELETE FROM Bd_Colour WHERE ColourCode = ?";
            using (var cmd = CreateOleDbCommand(deleteSql))
            {
                cmd.Parameters.AddWithValue("@ColourCode", colourCode);

                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// ColourCode, ColourNo and DeletedInd are cast directly and throw on NULL. ColourNo's
        /// (int) unboxing also needs a 32-bit integer column. The remaining fields become null when
        /// their column is NULL.
        /// </summary>
        private BdColour FromReader(OleDbDataReader rdr)
        {
            var bdColour = new BdColour
            {
                ColourCode = (string)rdr["ColourCode"],
                ColourNo = (int) rdr["ColourNo"],
                SortOrder = rdr["SortOrder"] as short?,
                DeletedInd = (bool)rdr["DeletedInd"],
                DateCreated = rdr["DateCreated"] as DateTime?,
                CreatedBy = rdr["CreatedBy"] as string,
                LastUpdated = rdr["LastUpdated"] as DateTime?,
                UpdatedBy = rdr["UpdatedBy"] as string
            };

            return bdColour;
        }
    }
}
