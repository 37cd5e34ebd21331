/*
 * Manages rows of the refPublisher table, each identified by its Name. GetAll and Get map rows
 * through CreateRecord, and Exists checks for a name. AddPublisher builds a new record stamped
 * with the current user and local time and hands it to Insert. Insert sets the creation audit
 * columns and Update the last-update ones; DeletedInd is stored as an ordinary column, while
 * Delete physically removes the row.
 */
using Syrenor.Zaldevex.Common.Helpers;
using Syrenor.Zaldevex.Data.OleDb.Base;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;
using Syrenor.Lib.Common.Extensions;
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Diagnostics;

namespace Syrenor.Zaldevex.Data.OleDb
{
    /// <summary>
    /// Repository for <see cref="RefPublisher"/>.
    /// </summary>
    public class RefPublisherRepository : BaseRepository, IRefPublisherRepository
    {
        public RefPublisherRepository(OleDbConnection connection) : base(connection)
        {
        }

        /// <summary>
        /// Get all RefPublishers
        /// </summary>
        /// <returns>All RefPublishers</returns>
        public IEnumerable<RefPublisher> GetAll()
        {
            // recordCount and the stopwatch feed only the trace message written after the query.
            var recordCount = 0;

            var stopWatch = new Stopwatch();
            stopWatch.Start();

            var records = new List<RefPublisher>();
            using (var cmd = CreateOleDbCommand(@"SELECT * FROM [refPublisher] ORDER BY [Name]"))
            {
                // The reader is read to the end and closed inside the using block, so the command
                // is disposed only after every row is mapped.
                var reader = cmd.ExecuteReader();

                while (reader.Read())
                {
                    records.Add(CreateRecord(reader));

                    recordCount++;
                }

                reader.Close();
            }

            stopWatch.Stop();

            // The elapsed time covers creating the command, executing it and mapping every row.
            Logger.Trace("Retrieved {0} in {1} ms", recordCount, stopWatch.ElapsedMilliseconds);

            return records;
        }

        public void AddPublisher(string publisherName)
        {
            // SortOrder is left unset, so Insert sends DBNull for it when it is null; DateCreated
            // takes DateTime.Now, the local clock.
            var refPublisher = new RefPublisher
            {
                Name = publisherName,
                DeletedInd = false,
                CreatedBy = UserHelper.GetUserName(),
                DateCreated = DateTime.Now
            };

            Insert(refPublisher);
        }

        /// <summary>
        /// Name and DeletedInd are cast directly and throw InvalidCastException on NULL. SortOrder
        /// comes back null through as short? both for NULL and for any stored type other than
        /// Int16.
        /// </summary>
        private RefPublisher CreateRecord(OleDbDataReader reader)
        {
            var record = new RefPublisher
            {
                Name = (string)reader["Name"],
                SortOrder = reader["SortOrder"] as short?,
                DeletedInd = (bool)reader["DeletedInd"],
                DateCreated = reader["DateCreated"] as DateTime?,
                CreatedBy = reader["CreatedBy"] as string,
                LastUpdated = reader["LastUpdated"] as DateTime?,
                UpdatedBy = reader["UpdatedBy"] as string
            };

            return record;
        }

        public void Insert(RefPublisher publisher)
        {
            using (var cmd = CreateOleDbCommand(@"INSERT INTO [refPublisher]
                                                        ([Name]
                                                        ,[SortOrder]
                                                        ,[DeletedInd]
                                                        ,[DateCreated]
                                                        ,[CreatedBy])
                                                    VALUES
                                                        (@Name
                                                        ,@SortOrder
                                                        ,@DeletedInd
                                                        ,@DateCreated
                                                        ,@CreatedBy)"))
            {
                // Values are added in the order of the VALUES list because OleDb binds by
                // position. A null SortOrder is sent as DBNull.Value, since a parameter whose
                // Value is a plain null counts as having no value.
                cmd.Parameters.AddWithValue("@Name", publisher.Name.Truncate(50));
                cmd.Parameters.AddWithValue("@SortOrder", publisher.SortOrder ?? (object)DBNull.Value);
                cmd.Parameters.AddWithValue("@DeletedInd", publisher.DeletedInd);
                cmd.Parameters.AddWithValue("@DateCreated", publisher.DateCreated.GetDateTimeWithoutMilliseconds());
                cmd.Parameters.AddWithValue("@CreatedBy", publisher.CreatedBy.Truncate(30));

                cmd.ExecuteNonQueryErrorIfNoRows();
            }
        }

        /// <summary>
        /// Check if a publisher exists
        /// </summary>
        /// <param name="publisherName">Publisher name</param>
        public bool Exists(string publisherName)
        {
            // ExecuteScalar returns null when no row matches, so any returned value, here the
            // constant 1, means the name exists.
            using (var cmd = CreateOleDbCommand(@"SELECT '1' FROM [refPublisher] WHERE [Name] = @publisherName"))
            {
                cmd.Parameters.AddWithValue("@publisherName", publisherName);

                return cmd.ExecuteScalar() != null;
            }
        }

        /// <summary>
        /// Get publisher
        /// </summary>
        /// <param name="name">publisherName</param>
        public RefPublisher Get(string name)
        {
            using (var cmd = CreateOleDbCommand(@"SELECT * FROM [refPublisher] WHERE [Name] = @Name"))
            {
                cmd.Parameters.AddWithValue("@Name", name);

                // Returning from inside the using blocks still disposes the reader and the
                // command; with no match the reader is closed and null is returned.
                using (var reader = cmd.ExecuteReader())
                {
                    if (reader.Read())
                        return CreateRecord(reader);

                    reader.Close();
                }
            }

            return null;
        }

        public void Update(RefPublisher refPublisher)
        {
            // Name is the key and is not changed. SortOrder, DeletedInd and the update audit
            // columns are overwritten, so a null SortOrder on the object clears the stored value.
            using (var cmd = CreateOleDbCommand(@" UPDATE [refPublisher] 
                                                    SET 
                                                        [SortOrder] = @SortOrder
                                                        ,[DeletedInd] = @DeletedInd
                                                        ,[LastUpdated] = @LastUpdated
                                                        ,[UpdatedBy] = @UpdatedBy
                                                    WHERE
                                                        ([Name] = @Name)"))
            {
                // Order follows the placeholders, the four SET values first and the Name key last.
                cmd.Parameters.AddWithValue("@SortOrder", refPublisher.SortOrder ?? (object)DBNull.Value);
                cmd.Parameters.AddWithValue("@DeletedInd", refPublisher.DeletedInd);
                cmd.Parameters.AddWithValue("@LastUpdated", refPublisher.LastUpdated.GetDateTimeWithoutMilliseconds());
                cmd.Parameters.AddWithValue("@UpdatedBy", refPublisher.UpdatedBy.Truncate(30));
                cmd.Parameters.AddWithValue("@Name", refPublisher.Name);

                cmd.ExecuteNonQueryErrorIfNoRows();
            }
        }

        public void Delete(string name)
        {
            using (var cmd = CreateOleDbCommand("DELETE FROM [refPublisher] WHERE [Name] = @Name"))
            {
                cmd.Parameters.AddWithValue("@Name", name);

                // The affected row count is discarded, so deleting a name that does not exist
                // gives no error.
                cmd.ExecuteNonQuery();
            }
        }
    }
}
