/*
 * Reads and writes filter words, each keyed by its WORD text, through one OleDb connection passed
 * to the base class. Every method builds a command from one of the SQL properties, adds
 * parameters, and runs it. OLE DB binds parameters by position, so the order of the AddWithValue
 * calls must follow the placeholders in each SQL statement, not the parameter names. Inserts and
 * updates fill in different audit fields: created fields on insert, updated fields on update.
 */
using Syrenor.Zaldevex.Data.OleDb.Base;
using Syrenor.Lib.Common.Extensions;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;
using System.Collections.Generic;
using System.Data.OleDb;

namespace Syrenor.Zaldevex.Data.OleDb
{
    public partial class BdFilterWordRepository : BaseRepository, IBdFilterWordRepository
    {
        public BdFilterWordRepository(OleDbConnection connection)
            : base(connection)
        {
        }

        /// <summary>
        /// Returns every row as a fully built list. An empty table gives an empty list, never null.
        /// </summary>
        public IEnumerable<BdFilterWord> GetAll()
        {
            List<BdFilterWord> list = new List<BdFilterWord>();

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
        /// Returns null when no row matches the word.
        /// </summary>
        public BdFilterWord Get(string word)
        {
            using (MyOleDbCommand cmd = CreateOleDbCommand(GetSql))
            {
                cmd.Parameters.AddWithValue("WORD", word);
                OleDbDataReader rdr = cmd.ExecuteReader();
                // The reader is closed before the early return, because it is not closed when the
                // command is disposed here.
                if (rdr.Read())
                {
                    BdFilterWord result = TransferFromReader(rdr);
                    rdr.Close();
                    return result;
                }

                rdr.Close();
            }
            
            return null;
        }

        public void Insert(BdFilterWord bdFilterWord)
        {
            using (MyOleDbCommand cmd = CreateOleDbCommand(InsertSql))
            {
                cmd.Parameters.AddWithValue("WORD", bdFilterWord.Word);
                cmd.Parameters.AddWithValue("TITLE_IND", bdFilterWord.TitleInd);
                cmd.Parameters.AddWithValue("KEYWORD_IND", bdFilterWord.KeywordInd);
                // A null SortOrder is sent as DBNull, because AddWithValue cannot bind a plain
                // null.
                cmd.Parameters.AddWithValue("SORT_ORDER", (object)bdFilterWord.SortOrder ?? System.DBNull.Value);
                cmd.Parameters.AddWithValue("DELETED_IND", bdFilterWord.DeletedInd);
                cmd.Parameters.AddWithValue("DATE_CREATED", bdFilterWord.DateCreated.GetDateTimeWithoutMilliseconds());
                // CreatedBy passes through Truncate(30) before it is written.
                cmd.Parameters.AddWithValue("CREATED_BY", bdFilterWord.CreatedBy.Truncate(30));
                cmd.ExecuteNonQueryErrorIfNoRows();
            }
        }

        public void Update(BdFilterWord bdFilterWord)
        {
            using (MyOleDbCommand cmd = CreateOleDbCommand(UpdateSql))
            {
                cmd.Parameters.AddWithValue("TITLE_IND", bdFilterWord.TitleInd);
                cmd.Parameters.AddWithValue("KEYWORD_IND", bdFilterWord.KeywordInd);
                cmd.Parameters.AddWithValue("SORT_ORDER", (object)bdFilterWord.SortOrder ?? System.DBNull.Value);
                cmd.Parameters.AddWithValue("DELETED_IND", bdFilterWord.DeletedInd);
                cmd.Parameters.AddWithValue("LAST_UPDATED", bdFilterWord.LastUpdated.GetDateTimeWithoutMilliseconds());
                cmd.Parameters.AddWithValue("UPDATED_BY", bdFilterWord.UpdatedBy.Truncate(30));
                // WORD is added last, after the SET values, because it is the key used to pick the
                // row to update.
                cmd.Parameters.AddWithValue("WORD", bdFilterWord.Word);
                cmd.ExecuteNonQueryErrorIfNoRows();
            }
        }

        /// <summary>
        /// The affected-row count is discarded, so deleting a word that does not exist is not
        /// reported.
        /// </summary>
        public void Delete(string word)
        {
            using (MyOleDbCommand cmd = CreateOleDbCommand(DeleteSql))
            {
                cmd.Parameters.AddWithValue("WORD", word);
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// WORD and the three flag columns are cast directly, so a DBNull in any of them throws.
        /// The remaining columns read DBNull as null.
        /// </summary>
        private BdFilterWord TransferFromReader(OleDbDataReader rdr)
        {
            BdFilterWord result = new BdFilterWord
            {
                Word = (string)rdr["WORD"],
                TitleInd = (bool)rdr["TITLE_IND"],
                KeywordInd = (bool)rdr["KEYWORD_IND"],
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
