/*
 * Handles reads, existence checks and writes for formats, each identified by the pair of a media
 * code and a format code. Writes pass the keys, description and user name through Truncate with
 * fixed lengths before binding. Exists does the same to its keys, so a lookup uses the keys in the
 * same form they were written. Parameters are bound in the order they are added, so key parameters
 * come after the SET values in Update. Filtering by media code is done in memory on the output of
 * GetAll, not in SQL.
 */
using Syrenor.Zaldevex.Data.OleDb.Base;
using Syrenor.Lib.Common.Extensions;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Linq;

namespace Syrenor.Zaldevex.Data.OleDb
{
    public partial class BdFormatRepository : BaseRepository, IBdFormatRepository
    {
        public BdFormatRepository(OleDbConnection connection)
            : base(connection)
        {
        }

        public IEnumerable<BdFormat> GetAll()
        {
            List<BdFormat> list = new List<BdFormat>();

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
        /// Retrieve all formats for the given media code.
        /// </summary>
        public IEnumerable<BdFormat> GetAllFor(string mediaCode)
        {
            // GetAll runs at once and loads every format; only the filter is deferred. The
            // comparison is ordinal and case-sensitive, so "DVD" does not match "dvd". MediaCode
            // is cast directly from the reader and so is never null, which means a null mediaCode
            // returns an empty sequence.
            return GetAll().Where(f => string.Equals(f.MediaCode, mediaCode));
        }

        /// <summary>
        /// Returns null when no row has this media code and format code.
        /// </summary>
        public BdFormat Get(string mediaCode, string formatCode)
        {
            BdFormat result = null;

            using (MyOleDbCommand cmd = CreateOleDbCommand(GetSql))
            {
                cmd.Parameters.AddWithValue("MediaCode", mediaCode);
                cmd.Parameters.AddWithValue("FormatCode", formatCode);
                // The reader is closed once the result is read.
                using (OleDbDataReader rdr = cmd.ExecuteReader())
                {
                    if (rdr != null && rdr.Read())
                    {
                        result = TransferFromReader(rdr);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// The two codes and DELETED_IND throw if they hold DBNull. The other columns read DBNull
        /// as null.
        /// </summary>
        private Model.BdFormat TransferFromReader(OleDbDataReader rdr)
        {
            Model.BdFormat result = new Model.BdFormat
            {
                MediaCode = (string)rdr["MEDIA_CODE"],
                FormatCode = (string)rdr["FORMAT_CODE"],
                Description = rdr["DESCRIPTION"] as string,
                SortOrder = rdr["SORT_ORDER"] as short?, 
                DeletedInd = (bool)rdr["DELETED_IND"],
                DateCreated = rdr["DATE_CREATED"] as System.DateTime?,
                CreatedBy = rdr["CREATED_BY"] as string,
                LastUpdated = rdr["LAST_UPDATED"] as System.DateTime?,
                UpdatedBy = rdr["UPDATED_BY"] as string,
            };

            return result;
        }

        /// <summary>
        /// The result depends only on whether ExecuteScalar returns null, which is what happens
        /// when no row comes back. A row whose first column holds DBNull still counts as existing.
        /// </summary>
        public bool Exists(string mediaCode, string formatCode)
        {
            mediaCode = mediaCode.Truncate(15);
            formatCode = formatCode.Truncate(15);

            using (MyOleDbCommand cmd = CreateOleDbCommand(ExistsSql))
            {
                cmd.Parameters.AddWithValue("Mediacode", mediaCode);
                cmd.Parameters.AddWithValue("Formatcode", formatCode);
                return cmd.ExecuteScalar() != null;
            }
        }

        public void Insert(BdFormat format)
        {
            using (MyOleDbCommand cmd = CreateOleDbCommand(InsertSql))
            {
                cmd.Parameters.AddWithValue("MEDIA_CODE", format.MediaCode.Truncate(15));
                cmd.Parameters.AddWithValue("FORMAT_CODE", format.FormatCode.Truncate(15));
                // A description that is null, empty or only whitespace is stored as NULL. For
                // example, "   " becomes NULL, while any other text passes through Truncate(50).
                cmd.Parameters.AddWithValue("DESCRIPTION", string.IsNullOrWhiteSpace(format.Description) ? System.DBNull.Value : (object) format.Description.Truncate(50));
                cmd.Parameters.AddWithValue("SORT_ORDER", (object)format.SortOrder ?? System.DBNull.Value);
                cmd.Parameters.AddWithValue("DELETED_IND", format.DeletedInd);
                cmd.Parameters.AddWithValue("DATE_CREATED", format.DateCreated.GetDateTimeWithoutMilliseconds());
                cmd.Parameters.AddWithValue("CREATED_BY", format.CreatedBy.Truncate(30));
                cmd.ExecuteNonQueryErrorIfNoRows();
            }
        }

        public void Update(BdFormat format)
        {
            using (MyOleDbCommand cmd = CreateOleDbCommand(UpdateSql))
            {
                cmd.Parameters.AddWithValue("DESCRIPTION", string.IsNullOrWhiteSpace(format.Description) ? System.DBNull.Value : (object)format.Description.Truncate(50));
                cmd.Parameters.AddWithValue("SORT_ORDER", (object)format.SortOrder ?? System.DBNull.Value);
                cmd.Parameters.AddWithValue("DELETED_IND", format.DeletedInd);
                cmd.Parameters.AddWithValue("LAST_UPDATED", format.LastUpdated.GetDateTimeWithoutMilliseconds());
                cmd.Parameters.AddWithValue("UPDATED_BY", format.UpdatedBy.Truncate(30));
                // The two key codes go last, after the SET values, because they pick the row to
                // update. They are truncated to 15 the same way as on insert.
                cmd.Parameters.AddWithValue("MEDIA_CODE", format.MediaCode.Truncate(15));
                cmd.Parameters.AddWithValue("FORMAT_CODE", format.FormatCode.Truncate(15));
                cmd.ExecuteNonQueryErrorIfNoRows();
            }
        }

        public void Delete(string mediaCode, string formatCode)
        {
            using (MyOleDbCommand cmd = CreateOleDbCommand(DeleteSql))
            {
                cmd.Parameters.AddWithValue("MediaCode", mediaCode);
                cmd.Parameters.AddWithValue("FormatCode", formatCode);
                cmd.ExecuteNonQuery();
            }
        }
    }
}
