/*
 * Reads and writes rows of the refKeyword table, where a row is identified by its pair of Isbn and
 * Keyword. Exists, Get and GetAllForIsbn look rows up, with createRecord mapping them. Insert
 * fills the creation audit columns and Update fills the last-update ones, leaving the creation
 * values as stored. Delete removes one pair, and DeleteAllNonUserKeywords clears the rows whose
 * Source differs from the literal user, so user-entered keywords stay in place.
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
    public class RefKeywordRepository : BaseRepository, IRefKeywordRepository
    {
        public RefKeywordRepository(OleDbConnection connection) : base(connection)
        {
        }

        /// <summary>
        /// Check if the keyword exists
        /// </summary>
        /// <param name="isbn">isbn</param>
        /// <param name="keyword">keyword</param>
        public bool Exists(string isbn, string keyword)
        {
            // Selecting a constant means no column needs reading; ExecuteScalar returns null when
            // no row matches, and a null cast to string compared with yes gives false.
            using (var cmd = CreateOleDbCommand(@"SELECT 'yes' FROM [refKeyword] 
                                                        WHERE [Isbn] = @Isbn
                                                        AND [Keyword] = @Keyword"))
            {
                cmd.Parameters.AddWithValue("@Isbn", isbn);
                cmd.Parameters.AddWithValue("@Keyword", keyword);

                return (string) cmd.ExecuteScalar() == "yes";
            }
        }

        /// <summary>
        /// Get keyword
        /// </summary>
        /// <param name="isbn">isbn</param>
        /// <param name="keyword">keyword</param>
        public RefKeyword Get(string isbn, string keyword)
        {
            RefKeyword record = null;

            using (var cmd = CreateOleDbCommand(@"SELECT * FROM [refKeyword] WHERE [Isbn] = @Isbn AND [Keyword] = @Keyword"))
            {
                cmd.Parameters.AddWithValue("@Isbn", isbn);
                cmd.Parameters.AddWithValue("@Keyword", keyword);

                var reader = cmd.ExecuteReader();
                // Only the first matching row is read; with no match the method returns null
                // rather than throwing.
                if (reader.Read())
                {
                    record = createRecord(reader);
                }

                reader.Close();
            }

            return record;
        }

        /// <summary>
        /// Get all keywords for an ISBN
        /// </summary>
        public IList<RefKeyword> GetAllForIsbn(string isbn)
        {
            // With no matching rows the result is an empty list, never null.
            var records = new List<RefKeyword>();

            using (var cmd = CreateOleDbCommand(@"SELECT * FROM [refKeyword] WHERE [Isbn] = @Isbn"))
            {
                cmd.Parameters.AddWithValue("@Isbn", isbn);

                var reader = cmd.ExecuteReader();

                while (reader.Read())
                {
                    records.Add(createRecord(reader));
                }

                reader.Close();
            }

            return records;
        }

        /// <summary>
        /// Isbn, Keyword and Source are cast directly, so a NULL in any of them throws
        /// InvalidCastException; the date and user columns use as and come back null instead.
        /// </summary>
        private RefKeyword createRecord(OleDbDataReader reader)
        {
            var record = new RefKeyword
            {
                Isbn = (string)reader["Isbn"],
                Keyword = (string)reader["Keyword"],
                Source = (string)reader["Source"],
                DateCreated = reader["DateCreated"] as DateTime?,
                CreatedBy = reader["CreatedBy"] as string,
                LastUpdated = reader["LastUpdated"] as DateTime?,
                UpdatedBy = reader["UpdatedBy"] as string
            };

            return record;
        }

        public void Insert(RefKeyword refKeyword)
        {
            // LastUpdated and UpdatedBy are not part of this INSERT; Update sets them later.
            using (var cmd = CreateOleDbCommand(@"INSERT INTO [refKeyword]
                                                        ([Isbn]
                                                        ,[Keyword]
                                                        ,[Source]
                                                        ,[DateCreated]
                                                        ,[CreatedBy])
                                                    VALUES
                                                        (@Isbn
                                                        ,@Keyword
                                                        ,@Source
                                                        ,@DateCreated
                                                        ,@CreatedBy)"))
            {
                // OleDb binds by position, so these five values follow the order of the VALUES
                // list; the text values pass through Truncate with lengths 13, 25, 15 and 30.
                cmd.Parameters.AddWithValue("@Isbn", refKeyword.Isbn.Truncate(13));
                cmd.Parameters.AddWithValue("@Keyword", refKeyword.Keyword.Truncate(25));
                cmd.Parameters.AddWithValue("@Source", refKeyword.Source.Truncate(15));
                cmd.Parameters.AddWithValue("@DateCreated", refKeyword.DateCreated.GetDateTimeWithoutMilliseconds());
                cmd.Parameters.AddWithValue("@CreatedBy", refKeyword.CreatedBy.Truncate(30));

                cmd.ExecuteNonQueryErrorIfNoRows();
            }
        }

        public void Update(RefKeyword refKeyword)
        {
            // Only Source and the update audit columns change. The Isbn and Keyword pair is the
            // row's identity and cannot be changed here, so renaming a keyword takes a Delete
            // followed by an Insert.
            using (var cmd = CreateOleDbCommand(@" UPDATE [refKeyword] 
                                                    SET 
                                                        [Source] = @Source
                                                        ,[LastUpdated] = @LastUpdated
                                                        ,[UpdatedBy] = @UpdatedBy
                                                    WHERE
                                                        ([Isbn] = @Isbn)
                                                        AND ([Keyword] = @Keyword)"))
            {
                // Parameters are added in placeholder order, the three SET values before the two
                // WHERE keys, because OleDb matches them by position.
                cmd.Parameters.AddWithValue("@Source", refKeyword.Source.Truncate(15));
                cmd.Parameters.AddWithValue("@LastUpdated", refKeyword.LastUpdated.GetDateTimeWithoutMilliseconds());
                cmd.Parameters.AddWithValue("@UpdatedBy", refKeyword.UpdatedBy.Truncate(30));
                // The keys get the same Truncate lengths as in Insert, so the WHERE compares
                // against the form that was stored.
                cmd.Parameters.AddWithValue("@Isbn", refKeyword.Isbn.Truncate(13));
                cmd.Parameters.AddWithValue("@Keyword", refKeyword.Keyword.Truncate(25));

                cmd.ExecuteNonQueryErrorIfNoRows();
            }
        }

        public void Delete(string isbn, string keyword)
        {
            using (var cmd = CreateOleDbCommand("DELETE FROM [refKeyword] WHERE [Isbn] = @Isbn AND [Keyword] = @Keyword"))
            {
                cmd.Parameters.AddWithValue("@Isbn", isbn);
                cmd.Parameters.AddWithValue("@Keyword", keyword);

                // Plain ExecuteNonQuery discards the affected row count, so deleting a pair that
                // does not exist just returns.
                cmd.ExecuteNonQuery();
            }
        }

        public void DeleteAllNonUserKeywords()
        {
            // Rows whose Source is NULL do not satisfy the inequality and are kept along with the
            // user rows.
            using (var cmd = CreateOleDbCommand("DELETE FROM [refKeyword] WHERE [Source] != @Source"))
            {
                cmd.Parameters.AddWithValue("@Source", "user");

                cmd.ExecuteNonQuery();
            }
        }
    }
}
