/*
 * Reads and writes rows of the Bd_CatalogueStatus table through the OleDb connection handed to the
 * base class, using the CatStsCode text column as the key. GetAll and Get run a SELECT and turn
 * each row into a BdCatalogueStatus through FromReader. Insert, Update and Delete each build one
 * parameterised command. The SQL uses positional ? placeholders, and OleDb binds parameters by
 * their order in the collection rather than by name, so the AddWithValue calls must follow the
 * placeholder order exactly. Insert and Update run through ExecuteNonQueryErrorIfNoRows, whereas
 * Delete uses plain ExecuteNonQuery and ignores how many rows it removed.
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
    public class BdCatalogueStatusRepository : BaseRepository, IBdCatalogueStatusRepository
    {
        public BdCatalogueStatusRepository(OleDbConnection connection) : base(connection)
        {
        }

        /// <summary>
        /// The SELECT has no ORDER BY, so rows come back in whatever order the database yields
        /// them. An empty table gives an empty list, not null.
        /// </summary>
        public List<BdCatalogueStatus> GetAll()
        {
            var items = new List<BdCatalogueStatus>();

            const string cmdText = @"SELECT * FROM Bd_CatalogueStatus";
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

        public BdCatalogueStatus Get(string catStsCode)
        {
            BdCatalogueStatus bdCatalogueStatus = null;

            const string cmdText = @"SELECT * FROM Bd_CatalogueStatus WHERE CatStsCode = ?";
            using (var cmd = CreateOleDbCommand(cmdText))
            {
                // The parameter name plays no part here, because OleDb fills the single ? by
                // position.
                cmd.Parameters.AddWithValue("?", catStsCode);

                var rdr = cmd.ExecuteReader();
                // Only the first matching row is read. When no row has this code, the method
                // returns null.
                if (rdr.Read())
                {
                    bdCatalogueStatus = FromReader(rdr);
                }
                rdr.Close();
            }

            return bdCatalogueStatus;
        }

        public void Insert(BdCatalogueStatus bdCatalogueStatus)
        {
            const string insertSql = @"INSERT INTO Bd_CatalogueStatus ("
                                     + "CatStsCode, "
                                     + "Description, "
                                     + "SearchInd, "
                                     + "SortOrder, "
                                     + "DeletedInd, "
                                     + "DateCreated, "
                                     + "CreatedBy) "
                                     + "VALUES (?, ?, ?, ?, ?, ?, ?)"
                ;

            using (var cmd = CreateOleDbCommand(insertSql))
            {
                cmd.Parameters.AddWithValue("@CatStsCode", bdCatalogueStatus.CatStsCode);
                // Null, empty and whitespace-only descriptions are all stored as NULL, so a
                // Description of "   " is saved as NULL rather than as blanks.
                cmd.Parameters.AddWithValue("@Description", bdCatalogueStatus.Description != null && !string.IsNullOrWhiteSpace(bdCatalogueStatus.Description) ? (object)bdCatalogueStatus.Description : DBNull.Value);
                cmd.Parameters.AddWithValue("@SearchInd", bdCatalogueStatus.SearchInd);
                // A SortOrder with no value is sent as DBNull.Value, which is how an ADO.NET
                // parameter carries a database NULL.
                cmd.Parameters.AddWithValue("@SortOrder", bdCatalogueStatus.SortOrder.HasValue ? (object)bdCatalogueStatus.SortOrder : DBNull.Value);
                cmd.Parameters.AddWithValue("@DeletedInd", bdCatalogueStatus.DeletedInd);
                cmd.Parameters.AddWithValue("@DateCreated", bdCatalogueStatus.DateCreated.GetDateTimeWithoutMilliseconds());
                cmd.Parameters.AddWithValue("@CreatedBy", bdCatalogueStatus.CreatedBy.Truncate(30));

                cmd.ExecuteNonQueryErrorIfNoRows();
            }
        }

        /// <summary>
        /// Overwrites every editable column of the row whose CatStsCode matches. The code appears
        /// only in WHERE, so it cannot be changed here, and DateCreated and CreatedBy keep their
        /// stored values.
        /// </summary>
        public void Update(BdCatalogueStatus bdCatalogueStatus)
        {
            // Update
            const string updateSql = @"UPDATE Bd_CatalogueStatus SET "
                                     + "Description = ?, "
                                     + "SearchInd = ?, "
                                     + "SortOrder = ?, "
                                     + "DeletedInd = ?, "
                                     + "LastUpdated = ?, "
                                     + "UpdatedBy = ? "
                                     + "WHERE CatStsCode = ?";

            using (var cmd = CreateOleDbCommand(updateSql))
            {
                cmd.Parameters.AddWithValue("@Description", bdCatalogueStatus.Description != null && !string.IsNullOrWhiteSpace(bdCatalogueStatus.Description) ? (object)bdCatalogueStatus.Description : DBNull.Value);
                cmd.Parameters.AddWithValue("@SearchInd", bdCatalogueStatus.SearchInd);
                cmd.Parameters.AddWithValue("@SortOrder", bdCatalogueStatus.SortOrder.HasValue ? (object)bdCatalogueStatus.SortOrder : DBNull.Value);
                cmd.Parameters.AddWithValue("@DeletedInd", bdCatalogueStatus.DeletedInd);
                cmd.Parameters.AddWithValue("@LastUpdated", bdCatalogueStatus.LastUpdated.GetDateTimeWithoutMilliseconds());
                cmd.Parameters.AddWithValue("@UpdatedBy", bdCatalogueStatus.UpdatedBy.Truncate(30));
                // Bound last because the WHERE placeholder is the last ? in updateSql.
                cmd.Parameters.AddWithValue("@CatStsCode", bdCatalogueStatus.CatStsCode);

                cmd.ExecuteNonQueryErrorIfNoRows();
            }
        }

        /// <summary>
        /// Deleting a code that does not exist raises no error and affects no rows.
        /// </summary>
        public void Delete(string catStsCode)
        {
            const string deleteSql = @"DELETE FROM Bd_CatalogueStatus WHERE CatStsCode = ?";
            using (var cmd = CreateOleDbCommand(deleteSql))
            {
                cmd.Parameters.AddWithValue("@CatStsCode", catStsCode);

                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// CatStsCode, SearchInd and DeletedInd are read with a direct cast, so a NULL in any of
        /// them throws InvalidCastException. The other columns use as, which gives null for DBNull.
        /// SortOrder is filled only when the column arrives as a 16-bit integer, because as short?
        /// gives null for any other boxed type, such as an Int32.
        /// </summary>
        private BdCatalogueStatus FromReader(OleDbDataReader rdr)
        {
            var bdCatalogueStatus = new BdCatalogueStatus
            {
                CatStsCode = (string) rdr["CatStsCode"],
                Description = rdr["Description"] as string,
                SearchInd = (bool) rdr["SearchInd"],
                SortOrder = rdr["SortOrder"] as short?,
                DeletedInd = (bool) rdr["DeletedInd"],
                DateCreated = rdr["DateCreated"] as DateTime?,
                CreatedBy = rdr["CreatedBy"] as string,
                LastUpdated = rdr["LastUpdated"] as DateTime?,
                UpdatedBy = rdr["UpdatedBy"] as string
            };

            return bdCatalogueStatus;
        }
    }
}
