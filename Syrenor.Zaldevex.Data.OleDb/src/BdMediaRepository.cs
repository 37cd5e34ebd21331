/*
 * Maps rows of the ABRA_BD_MEDIA table to and from BdMedia objects over the OleDb connection
 * handed to the base class, keyed on MEDIA_CODE. Reads go through DataReaderMapToModel, which
 * turns the current reader row into a BdMedia. Writes build parameterised INSERT, UPDATE and
 * DELETE commands. Each method creates and disposes its own command, so calls need no particular
 * order, though all of them work through the one connection given to the constructor.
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
    public class BdMediaRepository : BaseRepository, IBdMediaRepository
    {
        /// <summary>
        /// The connection goes straight to BaseRepository; this class keeps no state of its own.
        /// </summary>
        public BdMediaRepository(OleDbConnection connection) : base(connection)
        {
        }

        public IEnumerable<BdMedia> GetAll()
        {
            var medias = new List<BdMedia>();
            // Returns every row, deleted ones included, in whatever order the provider yields,
            // since the query has no ORDER BY; an empty table gives an empty list, never null.
            using (var mediaCommand = CreateOleDbCommand("SELECT * FROM ABRA_BD_MEDIA"))
            {
                var reader = mediaCommand.ExecuteReader();
                while (reader.Read())
                {
                    medias.Add(DataReaderMapToModel(reader));
                }
                reader.Close();
            }

            return medias;
        }

        public BdMedia Get(string mediaCode)
        {
            BdMedia media = null;
            using (var mediaCommand = CreateOleDbCommand("SELECT * FROM ABRA_BD_MEDIA where MEDIA_CODE = @MEDIA_CODE"))
            {
                mediaCommand.Parameters.AddWithValue("@MEDIA_CODE", mediaCode);

                using (var reader = mediaCommand.ExecuteReader())
                {
                    // Only the first matching row is mapped and any further rows with the same
                    // MEDIA_CODE are ignored; with no match, media stays null and null is
                    // returned.
                    var hasRows = reader.Read();
                    if (hasRows)
                    {
                        media = DataReaderMapToModel(reader);
                    }
                }
            }

            return media;
        }

        /// <summary>
        /// MEDIA_CODE, DESCRIPTION and DELETED_IND are cast directly, so a NULL in any of them
        /// throws InvalidCastException; the other columns use as, so DBNull becomes null.
        /// SORT_ORDER must come back boxed as Int16: a value boxed as Int32, say 5, also maps to
        /// null.
        /// </summary>
        private BdMedia DataReaderMapToModel(OleDbDataReader reader)
        {
            var media = new BdMedia
            {
                MediaCode = (string)reader["MEDIA_CODE"],
                Description = (string)reader["DESCRIPTION"],
                SortOrder = reader["SORT_ORDER"] as short?,
                DeletedInd = (bool)reader["DELETED_IND"],
                //Added this check to allow rows without create/update data to pass screen.
                DateCreated = reader["DATE_CREATED"] as DateTime?,
                CreatedBy = reader["CREATED_BY"] as string,
                LastUpdated = reader["LAST_UPDATED"] as DateTime?,
                UpdatedBy = reader["UPDATED_BY"] as string,
            };
            return media;
        }

        public bool Exists(string mediaCode)
        {
            // The code goes through Truncate(15), the same call Insert and Update apply to
            // MediaCode, whereas Get and Delete send the code unchanged.
            mediaCode = mediaCode.Truncate(15);

            using (var command = CreateOleDbCommand("SELECT MEDIA_CODE FROM ABRA_BD_MEDIA WHERE MEDIA_CODE = @MEDIA_CODE;"))
            {
                command.Parameters.AddWithValue("@MEDIA_CODE", mediaCode);

                // ExecuteScalar returns null only when the query yields no row, so any matching
                // row gives true.
                return (command.ExecuteScalar() != null);
            }
        }

        public void Insert(BdMedia media)
        {
            using (var command = CreateOleDbCommand(
                @"INSERT INTO ABRA_BD_MEDIA ([MEDIA_CODE], [DESCRIPTION], [SORT_ORDER], 
                    [DELETED_IND], [DATE_CREATED], [CREATED_BY])
                VALUES (@MEDIA_CODE, @DESCRIPTION, @SORT_ORDER, 
                    @DELETED_IND, @DATE_CREATED, @CREATED_BY);"))
            {
                // OleDb binds parameters by position rather than by name, so these AddWithValue
                // calls must follow the placeholder order of the VALUES list.
                command.Parameters.AddWithValue("@MEDIA_CODE", media.MediaCode.Truncate(15));

                // Null, empty or whitespace-only descriptions, for example "   ", are stored as
                // NULL rather than as blanks; any other description goes through Truncate(50).
                command.Parameters.AddWithValue("@DESCRIPTION", string.IsNullOrWhiteSpace(media.Description) ? DBNull.Value : (object)media.Description.Truncate(50));

                // A null SortOrder is sent as DBNull.Value; the object cast lets ?? combine a
                // short with DBNull.
                command.Parameters.AddWithValue("@SORT_ORDER", media.SortOrder ?? (object)DBNull.Value);
                command.Parameters.AddWithValue("@DELETED_IND", media.DeletedInd);
                command.Parameters.AddWithValue("@DATE_CREATED", media.DateCreated.GetDateTimeWithoutMilliseconds());
                command.Parameters.AddWithValue("@CREATED_BY", media.CreatedBy.Truncate(30));

                command.ExecuteNonQueryErrorIfNoRows();
            }
        }

        public void Update(BdMedia media)
        {

            using (var command = CreateOleDbCommand(
                @"UPDATE ABRA_BD_MEDIA SET DESCRIPTION = @DESCRIPTION, 
                    SORT_ORDER = @SORT_ORDER, 
                    DELETED_IND = @DELETED_IND, 
                    LAST_UPDATED = @LAST_UPDATED, UPDATED_BY = @UPDATED_BY
                    WHERE MEDIA_CODE = @MEDIA_CODE;"))
            {
                command.Parameters.AddWithValue("@DESCRIPTION", string.IsNullOrWhiteSpace(media.Description) ? DBNull.Value : (object)media.Description.Truncate(50));
                command.Parameters.AddWithValue("@SORT_ORDER", media.SortOrder ?? (object)DBNull.Value);
                command.Parameters.AddWithValue("@DELETED_IND", media.DeletedInd);
                command.Parameters.AddWithValue("@LAST_UPDATED", media.LastUpdated.GetDateTimeWithoutMilliseconds());
                command.Parameters.AddWithValue("@UPDATED_BY", media.UpdatedBy.Truncate(30));
                // Added last because, with positional binding, it must fill the WHERE placeholder
                // that follows the five SET values.
                command.Parameters.AddWithValue("@MEDIA_CODE", media.MediaCode.Truncate(15));

                command.ExecuteNonQueryErrorIfNoRows();
            }
        }

        public void Delete(string mediaCode)
        {
            const string queryString = "DELETE FROM ABRA_BD_MEDIA WHERE MEDIA_CODE = @MEDIA_CODE";

            using (var command = CreateOleDbCommand(queryString))
            {
                command.Parameters.AddWithValue("@MEDIA_CODE", mediaCode);
                // The returned row count is discarded, so deleting a code that does not exist
                // returns normally.
                command.ExecuteNonQuery();
            }
        }
    }
}
