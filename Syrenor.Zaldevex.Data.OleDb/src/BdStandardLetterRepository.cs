/*
 * Reads and writes the standard letter table on the connection held by the base class, building
 * each command through CreateOleDbCommand. GetAll and Get run SELECT * and turn each row into a
 * model through DataReaderMapToModel. Insert and Update bind the model's fields in placeholder
 * order and call ExecuteNonQueryErrorIfNoRows, so a statement that touches no row raises; Delete
 * uses plain ExecuteNonQuery. Update only succeeds once Insert has created the row for that
 * LET_CODE.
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
    /// <summary>
    /// Repository for the ABRA_BD_STANDARD_LETTER table, keyed by LET_CODE; PARAGRAPH holds the
    /// letter text.
    /// </summary>
    public class BdStandardLetterRepository : BaseRepository, IBdStandardLetterRepository
    {
        public BdStandardLetterRepository(OleDbConnection connection) : base(connection)
        {
        }

        public IEnumerable<BdStandardLetter> GetAll()
        {
            var standardLetterList = new List<BdStandardLetter>();
            using (var standardLetterCommand = CreateOleDbCommand("SELECT * FROM ABRA_BD_STANDARD_LETTER"))
            {
                var reader = standardLetterCommand.ExecuteReader();
                while (reader.Read())
                {
                    // Each row is mapped as it is read, so a NULL LET_CODE or DELETED_IND in any
                    // row throws and ends the whole listing.
                    standardLetterList.Add(DataReaderMapToModel(reader));
                }
                reader.Close();
            }

            return standardLetterList;
        }

        /// <summary>
        /// Returns null when no letter has the code; the reader is closed in both cases.
        /// </summary>
        public BdStandardLetter Get(string letCode)
        {
            // Stays null unless the reader finds a row, which is how a missing code becomes a null
            // result.
            BdStandardLetter standardLetter = null;
            using (var standardLetterCommand = CreateOleDbCommand("SELECT * FROM ABRA_BD_STANDARD_LETTER where LET_CODE = @LET_CODE"))
            {
                standardLetterCommand.Parameters.AddWithValue("@LET_CODE", letCode);

                var reader = standardLetterCommand.ExecuteReader();
                // Read is called once, so if several rows shared a code only the first one
                // returned would be mapped.
                if (reader.Read())
                {
                    standardLetter = DataReaderMapToModel(reader);
                }
                reader.Close();
            }

            return standardLetter;
        }

        /// <summary>
        /// Empty or whitespace DESCRIPTION and PARAGRAPH are stored as NULL, and neither is
        /// truncated. LET_CODE is stored exactly as given.
        /// </summary>
        public void Insert(BdStandardLetter bdStandardLetter)
        {
            using (var command = CreateOleDbCommand(
                @"INSERT INTO ABRA_BD_STANDARD_LETTER ([LET_CODE], [DESCRIPTION], [PARAGRAPH], [SORT_ORDER], 
                    [DELETED_IND], [DATE_CREATED], [CREATED_BY])
                VALUES (@LET_CODE, @DESCRIPTION, @PARAGRAPH, @SORT_ORDER, 
                    @DELETED_IND, @DATE_CREATED, @CREATED_BY);"))
            {
                // Added first because LET_CODE is the first placeholder in VALUES, and the
                // parameters are matched by position.
                command.Parameters.AddWithValue("@LET_CODE", bdStandardLetter.LetCode);
                // A whitespace-only description such as "  " is stored as NULL, so a later Get
                // gives a null Description rather than the spaces.
                command.Parameters.AddWithValue("@DESCRIPTION", string.IsNullOrWhiteSpace(bdStandardLetter.Description) ? DBNull.Value : (object)bdStandardLetter.Description);
                command.Parameters.AddWithValue("@PARAGRAPH", string.IsNullOrWhiteSpace(bdStandardLetter.Paragraph) ? DBNull.Value : (object)bdStandardLetter.Paragraph);
                // A C# null would not count as a database NULL for a parameter, so DBNull.Value is
                // passed explicitly when SortOrder has no value.
                command.Parameters.AddWithValue("@SORT_ORDER", bdStandardLetter.SortOrder ?? (object)DBNull.Value);
                command.Parameters.AddWithValue("@DELETED_IND", bdStandardLetter.DeletedInd);
                command.Parameters.AddWithValue("@DATE_CREATED", bdStandardLetter.DateCreated.GetDateTimeWithoutMilliseconds());
                // Only CREATED_BY is shortened on insert. A 35-character name keeps its first 30,
                // while the other text columns go in at full length.
                command.Parameters.AddWithValue("@CREATED_BY", bdStandardLetter.CreatedBy.Truncate(30));
                command.ExecuteNonQueryErrorIfNoRows();
            }
        }

        /// <summary>
        /// Throws when no row has the letter code; the parameters follow the SET list and then the
        /// WHERE clause.
        /// </summary>
        public void Update(BdStandardLetter bdStandardLetter)
        {
            using (var command = CreateOleDbCommand(
                @"UPDATE ABRA_BD_STANDARD_LETTER SET DESCRIPTION = @DESCRIPTION, 
                    PARAGRAPH = @PARAGRAPH, SORT_ORDER = @SORT_ORDER, 
                    DELETED_IND = @DELETED_IND, 
                    LAST_UPDATED = @LAST_UPDATED, UPDATED_BY = @UPDATED_BY
                    WHERE LET_CODE = @LET_CODE;"))
            {
                // Uses the same blank-to-NULL rule as Insert, so blanking the description in the
                // model clears the stored column.
                command.Parameters.AddWithValue("@DESCRIPTION", string.IsNullOrWhiteSpace(bdStandardLetter.Description) ? DBNull.Value : (object)bdStandardLetter.Description);
                command.Parameters.AddWithValue("@PARAGRAPH", string.IsNullOrWhiteSpace(bdStandardLetter.Paragraph) ? DBNull.Value : (object)bdStandardLetter.Paragraph);
                command.Parameters.AddWithValue("@SORT_ORDER", bdStandardLetter.SortOrder ?? (object)DBNull.Value);
                command.Parameters.AddWithValue("@DELETED_IND", bdStandardLetter.DeletedInd);
                // Only the update audit pair is written here; DATE_CREATED and CREATED_BY keep the
                // values Insert stored.
                command.Parameters.AddWithValue("@LAST_UPDATED", bdStandardLetter.LastUpdated.GetDateTimeWithoutMilliseconds());
                command.Parameters.AddWithValue("@UPDATED_BY", bdStandardLetter.UpdatedBy.Truncate(30));
                // Last because LET_CODE is the final placeholder; OLE DB ignores parameter names.
                command.Parameters.AddWithValue("@LET_CODE", bdStandardLetter.LetCode);

                command.ExecuteNonQueryErrorIfNoRows();
            }
        }

        /// <summary>
        /// Removes the row outright, with no error when the code matches nothing.
        /// </summary>
        public void Delete(string letCode)
        {
            using (var command = CreateOleDbCommand("DELETE FROM ABRA_BD_STANDARD_LETTER WHERE LET_CODE = @LET_CODE"))
            {
                command.Parameters.AddWithValue("@LET_CODE", letCode);
                // The affected-row count is discarded, which is why a missing code passes silently
                // here while Update throws.
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Only LET_CODE and DELETED_IND are cast directly and throw on NULL; every other column
        /// may be NULL.
        /// </summary>
        BdStandardLetter DataReaderMapToModel(OleDbDataReader reader)
        {
            // Columns are read by name, not position, so the column order that SELECT * returns
            // does not affect the mapping.
            var bdStandardLetter = new BdStandardLetter
            {
                LetCode = (string)reader["LET_CODE"],
                Description = reader["DESCRIPTION"] as string,
                Paragraph = reader["PARAGRAPH"] as string,
                SortOrder = reader["SORT_ORDER"] as short?,
                DeletedInd = (bool)reader["DELETED_IND"],
                DateCreated = reader["DATE_CREATED"] as DateTime?,
                CreatedBy = reader["CREATED_BY"] as string,
                LastUpdated = reader["LAST_UPDATED"] as DateTime?,
                UpdatedBy = reader["UPDATED_BY"] as string,
            };
            return bdStandardLetter;
        }
    }
}
