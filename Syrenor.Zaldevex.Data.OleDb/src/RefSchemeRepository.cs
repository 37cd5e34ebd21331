/*
 * Manages rows of the refScheme table, each identified by SchemeCode. GetAll returns every row
 * ordered by Description through createRecord, and Exists checks a code. Insert writes a new row
 * with creation audit values, and Update rewrites all but the key with last-update audit values.
 * Delete removes a row by code.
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
    /// Repository for <see cref="RefScheme"/> for doing CRUD operations on the database.
    /// </summary>
    public class RefSchemeRepository : BaseRepository, IRefSchemeRepository
    {
        public RefSchemeRepository(OleDbConnection connection) : base(connection)
        {
        }

        /// <summary>
        /// Get all refSchemes
        /// </summary>
        /// <returns>All refSchemes</returns>
        public IEnumerable<RefScheme> GetAll()
        {
            // An empty table gives an empty list, never null; the reader is closed before the
            // command is disposed.
            var records = new List<RefScheme>();

            using (var cmd = CreateOleDbCommand(@"SELECT * FROM [refScheme] ORDER BY [Description]"))
            {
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
        /// SchemeCode, Description and DeletedInd are cast directly, so a NULL in any of them
        /// throws InvalidCastException; SortOrder, the dates and the user names come back null
        /// through as.
        /// </summary>
        private RefScheme createRecord(OleDbDataReader reader)
        {
            var record = new RefScheme
            {
                SchemeCode = (string)reader["SchemeCode"],
                SortOrder = reader["SortOrder"] as short?,
                Description = (string)reader["Description"],
                DeletedInd = (bool)reader["DeletedInd"],
                DateCreated = reader["DateCreated"] as DateTime?,
                CreatedBy = reader["CreatedBy"] as string,
                LastUpdated = reader["LastUpdated"] as DateTime?,
                UpdatedBy = reader["UpdatedBy"] as string
            };

            return record;
        }

        public void Insert(RefScheme scheme)
        {
            // LastUpdated and UpdatedBy are not part of this INSERT; Update fills them later.
            using (var cmd = CreateOleDbCommand(@"INSERT INTO [refScheme]
                                                        ([SchemeCode]
                                                        ,[Description]
                                                        ,[SortOrder]
                                                        ,[DeletedInd]
                                                        ,[DateCreated]
                                                        ,[CreatedBy])
                                                    VALUES
                                                        (@SchemeCode
                                                        ,@Description
                                                        ,@SortOrder
                                                        ,@DeletedInd
                                                        ,@DateCreated
                                                        ,@CreatedBy)"))
            {
                // OleDb binds by position, so the six values follow the VALUES order. SchemeCode,
                // Description and CreatedBy go through Truncate with lengths 15, 100 and 30. A
                // null SortOrder becomes DBNull.Value so the parameter still carries a value.
                cmd.Parameters.AddWithValue("@SchemeCode", scheme.SchemeCode.Truncate(15));
                cmd.Parameters.AddWithValue("@Description", scheme.Description.Truncate(100));
                cmd.Parameters.AddWithValue("@SortOrder", scheme.SortOrder ?? (object)DBNull.Value);
                cmd.Parameters.AddWithValue("@DeletedInd", scheme.DeletedInd);
                cmd.Parameters.AddWithValue("@DateCreated", scheme.DateCreated.GetDateTimeWithoutMilliseconds());
                cmd.Parameters.AddWithValue("@CreatedBy", scheme.CreatedBy.Truncate(30));

                cmd.ExecuteNonQueryErrorIfNoRows();
            }
        }

        /// <summary>
        /// Check if record exists
        /// </summary>
        /// <param name="schemeCode">scheme code</param>
        public bool Exists(string schemeCode)
        {
            // ExecuteScalar returns null when no row matches, so any non-null result means the
            // code exists.
            using (var cmd = CreateOleDbCommand(@"SELECT '1' FROM [refScheme] WHERE [SchemeCode] = @SchemeCode"))
            {
                cmd.Parameters.AddWithValue("@SchemeCode", schemeCode);

                return cmd.ExecuteScalar() != null;
            }
        }

        public void Update(RefScheme refScheme)
        {
            // SchemeCode stays fixed as the key; a null SortOrder on the object clears the stored
            // sort order.
            using (var cmd = CreateOleDbCommand(@" UPDATE [refScheme] 
                                                    SET 
                                                        [Description] = @Description
                                                        ,[SortOrder] = @SortOrder
                                                        ,[DeletedInd] = @DeletedInd
                                                        ,[LastUpdated] = @LastUpdated
                                                        ,[UpdatedBy] = @UpdatedBy
                                                    WHERE
                                                        ([SchemeCode] = @SchemeCode)"))
            {
                // Added in placeholder order, the five SET values before the key, since OleDb
                // matches parameters by position.
                cmd.Parameters.AddWithValue("@Description", refScheme.Description.Truncate(100));
                cmd.Parameters.AddWithValue("@SortOrder", refScheme.SortOrder ?? (object)DBNull.Value);
                cmd.Parameters.AddWithValue("@DeletedInd", refScheme.DeletedInd);
                cmd.Parameters.AddWithValue("@LastUpdated", refScheme.LastUpdated.GetDateTimeWithoutMilliseconds());
                cmd.Parameters.AddWithValue("@UpdatedBy", refScheme.UpdatedBy.Truncate(30));
                // The key gets the same Truncate length as in Insert, so the WHERE compares
                // against the stored form.
                cmd.Parameters.AddWithValue("@SchemeCode", refScheme.SchemeCode.Truncate(15));

                cmd.ExecuteNonQueryErrorIfNoRows();
            }
        }

        public void Delete(string schemeCode)
        {
            using (var cmd = CreateOleDbCommand("DELETE FROM [refScheme] WHERE [SchemeCode] = @SchemeCode"))
            {
                cmd.Parameters.AddWithValue("@SchemeCode", schemeCode);

                // Plain ExecuteNonQuery discards the row count, so an unknown code returns without
                // error.
                cmd.ExecuteNonQuery();
            }
        }
    }
}
