/*
 * Reads and writes rows of Bd_DeweyColour. Each row pairs DeweyNoFrom and DeweyNoTo text values
 * with a ColourCode and a LabelColourCode, and is keyed by the numeric ColourId. Reads come from
 * the base class through the SelectSql, GroupBySql and OrderBySql overrides and the
 * TransferFromReader row mapper. Insert leaves ColourId out of its column list and reads the new
 * value back with @@identity on the same command, so the two statements must run back to back on
 * one connection. Update and Delete then address rows by that id.
 */
using System;
using System.Data.OleDb;
using Syrenor.Zaldevex.Data.OleDb.Base;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;
using Syrenor.Lib.Common.Extensions;

namespace Syrenor.Zaldevex.Data.OleDb
{
    /// <summary>
    /// Repository for reading and administrating DeweyColours in the OleDb database.
    /// </summary>
    public class BdDeweyColourRepository : BaseReadableRepository<BdDeweyColour>, IBdDeweyColourRepository
    {
        public BdDeweyColourRepository(OleDbConnection connection) : base(connection)
        {
        }

        public override string SelectSql
        {
            get { return @"SELECT * FROM Bd_DeweyColour"; }
        }

        public override string GroupBySql
        {
            // Returns an empty string, so no GROUP BY text is supplied.
            get { return String.Empty; }
        }

        public override string OrderBySql
        {
            // Rows with equal SortOrder are ordered among themselves by ColourId.
            get { return @"ORDER BY SortOrder, ColourId"; }
        }

        /// <summary>
        /// Returns the id the database assigned to the new row.
        /// </summary>
        public long Insert(BdDeweyColour bdDeweyColour)
        {
            const string insertCmd = @"INSERT INTO Bd_DeweyColour ("
                                     + "DeweyNoFrom, "
                                     + "DeweyNoTo, "
                                     + "Description, "
                                     + "ColourCode, "
                                     + "LabelColourCode, "
                                     + "SortOrder, "
                                     + "DeletedInd, "
                                     + "DateCreated, "
                                     + "CreatedBy) "
                                     + "VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?)"
                ;

            // Create an OleDb command for insert
            using (var cmd = CreateOleDbCommand(insertCmd))
            {
                cmd.Parameters.AddWithValue("@DeweyNoFrom", bdDeweyColour.DeweyNoFrom);
                cmd.Parameters.AddWithValue("@DeweyNoTo", bdDeweyColour.DeweyNoTo);
                // Description, ColourCode and LabelColourCode are bound as given, with none of the
                // blank-to-NULL mapping used for SortOrder.
                cmd.Parameters.AddWithValue("@Description", bdDeweyColour.Description);
                cmd.Parameters.AddWithValue("@ColourCode", bdDeweyColour.ColourCode);
                cmd.Parameters.AddWithValue("@LabelColourCode", bdDeweyColour.LabelColourCode);
                cmd.Parameters.AddWithValue("@SortOrder", bdDeweyColour.SortOrder.HasValue ? (object)bdDeweyColour.SortOrder : DBNull.Value);
                cmd.Parameters.AddWithValue("@DeletedInd", bdDeweyColour.DeletedInd);
                cmd.Parameters.AddWithValue("@DateCreated", bdDeweyColour.DateCreated.GetDateTimeWithoutMilliseconds());
                cmd.Parameters.AddWithValue("@CreatedBy", bdDeweyColour.CreatedBy.Truncate(30));

                cmd.ExecuteNonQueryErrorIfNoRows();

                // Reuses the insert command on the same connection, because @@identity reports the
                // last identity value generated on that connection. Another insert between the two
                // statements would return that insert's id instead. If the scalar comes back as
                // 57, ToString gives "57" and long.Parse yields 57.
                cmd.CommandText = "select @@identity";
                long id = long.Parse(cmd.ExecuteScalar().ToString());

                return id;
            }

        }

        /// <summary>
        /// Rewrites every column except DateCreated and CreatedBy for the row with the given
        /// ColourId. The id appears only in WHERE and is bound last.
        /// </summary>
        public void Update(BdDeweyColour bdDeweyColour)
        {
            const string updateCmd = @"UPDATE Bd_DeweyColour SET "
                                     + "DeweyNoFrom = ?, "
                                     + "DeweyNoTo = ?, "
                                     + "Description = ?, "
                                     + "ColourCode = ?, "
                                     + "LabelColourCode = ?, "
                                     + "SortOrder = ?, "
                                     + "DeletedInd = ?, "
                                     + "LastUpdated = ?, "
                                     + "UpdatedBy = ? "
                                     + "WHERE ColourId = ?"
                ;

            using (var cmd = CreateOleDbCommand(updateCmd))
            {
                cmd.Parameters.AddWithValue("@DeweyNoFrom", bdDeweyColour.DeweyNoFrom);
                cmd.Parameters.AddWithValue("@DeweyNoTo", bdDeweyColour.DeweyNoTo);
                cmd.Parameters.AddWithValue("@Description", bdDeweyColour.Description);
                cmd.Parameters.AddWithValue("@ColourCode", bdDeweyColour.ColourCode);
                cmd.Parameters.AddWithValue("@LabelColourCode", bdDeweyColour.LabelColourCode);
                cmd.Parameters.AddWithValue("@SortOrder", bdDeweyColour.SortOrder.HasValue ? (object)bdDeweyColour.SortOrder : DBNull.Value);
                cmd.Parameters.AddWithValue("@DeletedInd", bdDeweyColour.DeletedInd);
                cmd.Parameters.AddWithValue("@LastUpdated", bdDeweyColour.LastUpdated.GetDateTimeWithoutMilliseconds());
                cmd.Parameters.AddWithValue("@UpdatedBy", bdDeweyColour.UpdatedBy.Truncate(30));
                cmd.Parameters.AddWithValue("@ColourId", bdDeweyColour.ColourId);

                cmd.ExecuteNonQueryErrorIfNoRows();
            }
        }

        /// <summary>
        /// Removing an unknown id raises no error, because the affected row count is ignored.
        /// </summary>
        public void Delete(int colourId)
        {
            const string deleteCmd = @"DELETE FROM Bd_DeweyColour WHERE ColourId = ?";
            using (var cmd = CreateOleDbCommand(deleteCmd))
            {
                cmd.Parameters.AddWithValue("@ColourId", colourId);

                cmd.ExecuteNonQuery();
            }

        }

        /// <summary>
        /// ColourId, DeweyNoFrom, DeweyNoTo, ColourCode, LabelColourCode and DeletedInd are cast
        /// directly and throw on NULL. ColourId is unboxed as a 32-bit int here, while Insert
        /// returns the new id as a long.
        /// </summary>
        protected override BdDeweyColour TransferFromReader(System.Data.IDataReader rdr)
        {

            var bdDeweyColour = new BdDeweyColour
            {
                ColourId = (int) rdr["ColourId"],
                DeweyNoFrom = (string)rdr["DeweyNoFrom"],
                DeweyNoTo = (string)rdr["DeweyNoTo"],
                Description = rdr["Description"] as string,
                ColourCode = (string)rdr["ColourCode"],
                LabelColourCode = (string)rdr["LabelColourCode"],
                SortOrder = rdr["SortOrder"] as short?,
                DeletedInd = (bool)rdr["DeletedInd"],
                DateCreated = rdr["DateCreated"] as DateTime?,
                CreatedBy = rdr["CreatedBy"] as string,
                LastUpdated = rdr["LastUpdated"] as DateTime?,
                UpdatedBy = rdr["UpdatedBy"] as string
            };

            return bdDeweyColour;
        }
    }
}
