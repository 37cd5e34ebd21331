/*
 * Reads and writes library rows through OleDb commands built on the connection given to the
 * constructor. Reads turn each row into a BdLibrary with TransferFromReader, so GetAll and Get
 * share one column mapping. Writes bind parameters in the order the SQL placeholders expect.
 * Insert and Update throw through ExecuteNonQueryErrorIfNoRows when no row changes, while Delete
 * does not check the count. On both Insert and Update, a blank description becomes NULL and the
 * user name is cut to 30 characters.
 */
using Syrenor.Zaldevex.Data.OleDb.Base;
using Syrenor.Lib.Common.Extensions;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;
using System.Collections.Generic;
using System.Data.OleDb;

namespace Syrenor.Zaldevex.Data.OleDb
{
    public partial class BdLibraryRepository : BaseRepository, IBdLibraryRepository
    {
        /// <summary>
        /// The connection is passed to the base class, and every command here is created from it by
        /// CreateOleDbCommand.
        /// </summary>
        public BdLibraryRepository(OleDbConnection connection)
            : base(connection)
        {
        }

        public IEnumerable<BdLibrary> GetAll()
        {
            // An empty table leaves the loop at once, so the caller gets an empty list rather than
            // null.
            List<BdLibrary> list = new List<BdLibrary>();

            using (MyOleDbCommand cmd = CreateOleDbCommand(GetAllSql))
            {
                OleDbDataReader rdr = cmd.ExecuteReader();
                while (rdr.Read())
                {
                    list.Add(TransferFromReader(rdr));
                }

                rdr.Close();
            }

            return list;
        }

        /// <summary>
        /// Returns null when no library has the code.
        /// </summary>
        public BdLibrary Get(string libraryCode)
        {
            using (MyOleDbCommand cmd = CreateOleDbCommand(GetSql))
            {
                // Only the first matching row is read; any further rows with the same code are
                // ignored.
                cmd.Parameters.AddWithValue("LIBRARY_CODE", libraryCode);
                OleDbDataReader rdr = cmd.ExecuteReader();
                // The reader is closed before the early return as well.
                if (rdr.Read())
                {
                    BdLibrary result = TransferFromReader(rdr);
                    rdr.Close();
                    return result;
                }

                rdr.Close();
            }

            return null;
        }

        /// <summary>
        /// Unlike formats, the description is not truncated here; only CREATED_BY is cut to 30
        /// characters.
        /// </summary>
        public void Insert(BdLibrary bdLibrary)
        {
            using (MyOleDbCommand cmd = CreateOleDbCommand(InsertSql))
            {
                // The library code is sent as given, without truncation, and is the key that
                // Update and Delete match on.
                cmd.Parameters.AddWithValue("LIBRARY_CODE", bdLibrary.LibraryCode);
                // A blank or whitespace-only description is stored as NULL rather than as an empty
                // string.
                cmd.Parameters.AddWithValue("DESCRIPTION", string.IsNullOrWhiteSpace(bdLibrary.Description) ? System.DBNull.Value : (object) bdLibrary.Description);
                // The cast to object lets a null SortOrder fall through to DBNull.Value, which is
                // how a NULL is sent.
                cmd.Parameters.AddWithValue("SORT_ORDER", (object)bdLibrary.SortOrder ?? System.DBNull.Value);
                cmd.Parameters.AddWithValue("DELETED_IND", bdLibrary.DeletedInd);
                cmd.Parameters.AddWithValue("DATE_CREATED", bdLibrary.DateCreated.GetDateTimeWithoutMilliseconds());
                cmd.Parameters.AddWithValue("CREATED_BY", bdLibrary.CreatedBy.Truncate(30));
                // Throws when no row is inserted, so a failed insert is never taken for success.
                cmd.ExecuteNonQueryErrorIfNoRows();
            }
        }

        /// <summary>
        /// Positional parameters: LIBRARY_CODE must stay last to fill the WHERE clause of
        /// UpdateSql.
        /// </summary>
        public void Update(BdLibrary bdLibrary)
        {
            using (MyOleDbCommand cmd = CreateOleDbCommand(UpdateSql))
            {
                cmd.Parameters.AddWithValue("DESCRIPTION", string.IsNullOrWhiteSpace(bdLibrary.Description) ? System.DBNull.Value : (object) bdLibrary.Description);
                cmd.Parameters.AddWithValue("SORT_ORDER", (object)bdLibrary.SortOrder ?? System.DBNull.Value);
                cmd.Parameters.AddWithValue("DELETED_IND", bdLibrary.DeletedInd);
                // Milliseconds are dropped from the timestamp before it is stored.
                cmd.Parameters.AddWithValue("LAST_UPDATED", bdLibrary.LastUpdated.GetDateTimeWithoutMilliseconds());
                cmd.Parameters.AddWithValue("UPDATED_BY", bdLibrary.UpdatedBy.Truncate(30));
                // The code is sent unchanged here too, so it must equal the stored key exactly for
                // the update to find its row; otherwise ExecuteNonQueryErrorIfNoRows throws.
                cmd.Parameters.AddWithValue("LIBRARY_CODE", bdLibrary.LibraryCode);
                cmd.ExecuteNonQueryErrorIfNoRows();
            }
        }

        /// <summary>
        /// Deleting a missing library code affects no row and raises no error.
        /// </summary>
        public void Delete(string libraryCode)
        {
            using (MyOleDbCommand cmd = CreateOleDbCommand(DeleteSql))
            {
                cmd.Parameters.AddWithValue("LIBRARY_CODE", libraryCode);
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// LIBRARY_CODE and DELETED_IND use direct casts, so a NULL in either column throws an
        /// InvalidCastException. The other columns use "as", so a NULL or a value of another type
        /// becomes null.
        /// </summary>
        private BdLibrary TransferFromReader(OleDbDataReader rdr)
        {
            BdLibrary result = new BdLibrary
            {
                LibraryCode = (string)rdr["LIBRARY_CODE"],
                Description = rdr["DESCRIPTION"] as string,
                SortOrder = rdr["SORT_ORDER"] as short?, 
                DeletedInd = (bool) rdr["DELETED_IND"],
                DateCreated = rdr["DATE_CREATED"] as System.DateTime?,
                CreatedBy = rdr["CREATED_BY"] as string,
                LastUpdated = rdr["LAST_UPDATED"] as System.DateTime?,
                UpdatedBy = rdr["UPDATED_BY"] as string,
            };
            
            return result;
        }
    }
}
