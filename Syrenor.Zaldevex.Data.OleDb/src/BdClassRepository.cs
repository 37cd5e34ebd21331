/*
 * Reads and writes rows of the Bd_Class table, using the ClsCode text column as the key. The class
 * fills in the base class's query hooks (SelectSql, GroupBySql and OrderBySql) and its row mapper,
 * TransferFromReader. HasChanges uses the base Get with a filter clause to load one stored row.
 * Each write goes through a parameterised command whose ? placeholders OleDb binds by position, so
 * every AddWithValue sequence must match its SQL column list. Insert and Update run through
 * ExecuteNonQueryErrorIfNoRows, while Delete and MarkClassesAsPrinted use plain ExecuteNonQuery
 * and ignore the row count.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using Syrenor.Zaldevex.Data.OleDb.Base;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;
using Syrenor.Lib.Common.Extensions;

namespace Syrenor.Zaldevex.Data.OleDb
{
    /// <summary>
    /// Repository for reading and administrating classes in the OleDb database.
    /// </summary>
    public class BdClassRepository : BaseReadableRepository<BdClass>, IBdClassRepository
    {

        public override string SelectSql
        {
            get { return @"SELECT * FROM Bd_Class"; }
        }

        public override string GroupBySql
        {
            // Returns an empty string, so no GROUP BY text is supplied.
            get { return String.Empty; }
        }

        public override string OrderBySql
        {
            // Classes that share a SortOrder are ordered among themselves by ClsCode.
            get { return @"ORDER BY SortOrder, ClsCode"; }
        }


        public BdClassRepository(OleDbConnection connection) : base(connection)
        {
        }


        /// <summary>
        /// Writes all thirteen listed columns. The thirteen AddWithValue calls below follow the
        /// column list one for one.
        /// </summary>
        public void Insert(BdClass bdClass)
        {
            const string insertSql = @"INSERT INTO Bd_Class ("
                                     + "ClsCode, "
                                     + "Description, "
                                     + "BooksAllowed, "
                                     + "ReservationsAllowed, "
                                     + "RenewalsAllowed, "
                                     + "LossesAllowed, "
                                     + "YearCode, "
                                     + "ClsCodeNextYear, "
                                     + "DeletedInd, "
                                     + "BarcodesNeedPrinting, "
                                     + "SortOrder, "
                                     + "DateCreated, "
                                     + "CreatedBy) "
                                     + "VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)"
                ;

            using (var cmd = CreateOleDbCommand(insertSql))
            {
                cmd.Parameters.AddWithValue("@ClsCode", bdClass.ClsCode);
                cmd.Parameters.AddWithValue("@Description", bdClass.Description != null && !string.IsNullOrWhiteSpace(bdClass.Description) ? (object)bdClass.Description : DBNull.Value);
                // The four limit counts are nullable, and a missing value is stored as NULL rather
                // than zero.
                cmd.Parameters.AddWithValue("@BooksAllowed", bdClass.BooksAllowed.HasValue ? (object)bdClass.BooksAllowed : DBNull.Value);
                cmd.Parameters.AddWithValue("@ReservationsAllowed", bdClass.ReservationsAllowed.HasValue ? (object)bdClass.ReservationsAllowed : DBNull.Value);
                cmd.Parameters.AddWithValue("@RenewalsAllowed", bdClass.RenewalsAllowed.HasValue ? (object)bdClass.RenewalsAllowed : DBNull.Value);
                cmd.Parameters.AddWithValue("@LossesAllowed", bdClass.LossesAllowed.HasValue ? (object)bdClass.LossesAllowed : DBNull.Value);
                // YearCode is bound as given, with none of the blank-to-NULL mapping applied to
                // Description and ClsCodeNextYear.
                cmd.Parameters.AddWithValue("@YearCode", bdClass.YearCode);
                cmd.Parameters.AddWithValue("@ClsCodeNextYear", bdClass.ClsCodeNextYear != null && !string.IsNullOrWhiteSpace(bdClass.ClsCodeNextYear) ? (object)bdClass.ClsCodeNextYear : DBNull.Value);
                cmd.Parameters.AddWithValue("@DeletedInd", bdClass.DeletedInd);
                cmd.Parameters.AddWithValue("@BarcodesNeedPrinting", bdClass.BarcodesNeedPrinting);
                cmd.Parameters.AddWithValue("@SortOrder", bdClass.SortOrder.HasValue ? (object)bdClass.SortOrder : DBNull.Value);
                cmd.Parameters.AddWithValue("@DateCreated", bdClass.DateCreated.GetDateTimeWithoutMilliseconds());
                cmd.Parameters.AddWithValue("@CreatedBy", bdClass.CreatedBy.Truncate(30));

                cmd.ExecuteNonQueryErrorIfNoRows();
            }
        }

        /// <summary>
        /// ClsCode appears only in WHERE, so the key cannot change, and DateCreated and CreatedBy
        /// are left untouched.
        /// </summary>
        public void Update(BdClass bdClass)
        {
            // Update
            const string updateSql = @"UPDATE Bd_Class SET "
                                     + "Description = ?, "
                                     + "BooksAllowed = ?, "
                                     + "ReservationsAllowed = ?, "
                                     + "RenewalsAllowed = ?, "
                                     + "LossesAllowed = ?, "
                                     + "YearCode = ?, "
                                     + "ClsCodeNextYear = ?, "
                                     + "DeletedInd = ?, "
                                     + "BarcodesNeedPrinting = ?, "
                                     + "SortOrder = ?, "
                                     + "LastUpdated = ?, "
                                     + "UpdatedBy = ? "
                                     + "WHERE ClsCode = ?";

            using (var cmd = CreateOleDbCommand(updateSql))
            {
                cmd.Parameters.AddWithValue("@Description", bdClass.Description != null && !string.IsNullOrWhiteSpace(bdClass.Description) ? (object)bdClass.Description : DBNull.Value);
                cmd.Parameters.AddWithValue("@BooksAllowed", bdClass.BooksAllowed.HasValue ? (object)bdClass.BooksAllowed : DBNull.Value);
                cmd.Parameters.AddWithValue("@ReservationsAllowed", bdClass.ReservationsAllowed.HasValue ? (object)bdClass.ReservationsAllowed : DBNull.Value);
                cmd.Parameters.AddWithValue("@RenewalsAllowed", bdClass.RenewalsAllowed.HasValue ? (object)bdClass.RenewalsAllowed : DBNull.Value);
                cmd.Parameters.AddWithValue("@LossesAllowed", bdClass.LossesAllowed.HasValue ? (object)bdClass.LossesAllowed : DBNull.Value);
                cmd.Parameters.AddWithValue("@YearCode", bdClass.YearCode);
                cmd.Parameters.AddWithValue("@ClsCodeNextYear", bdClass.ClsCodeNextYear != null && !string.IsNullOrWhiteSpace(bdClass.ClsCodeNextYear) ? (object)bdClass.ClsCodeNextYear : DBNull.Value);
                cmd.Parameters.AddWithValue("@DeletedInd", bdClass.DeletedInd);
                cmd.Parameters.AddWithValue("@BarcodesNeedPrinting", bdClass.BarcodesNeedPrinting);
                cmd.Parameters.AddWithValue("@SortOrder", bdClass.SortOrder.HasValue ? (object)bdClass.SortOrder : DBNull.Value);
                // Unlike the audit fields in Insert, a missing LastUpdated or a null UpdatedBy is
                // stored as NULL. The null-conditional operator and the ?? fallback skip the
                // extension methods in that case.
                cmd.Parameters.AddWithValue("@LastUpdated", bdClass.LastUpdated?.GetDateTimeWithoutMilliseconds() ?? (object)DBNull.Value);
                cmd.Parameters.AddWithValue("@UpdatedBy", bdClass.UpdatedBy?.Truncate(30) ?? (object)DBNull.Value);
                // Bound last to fill the WHERE placeholder.
                cmd.Parameters.AddWithValue("@ClsCode", bdClass.ClsCode);

                cmd.ExecuteNonQueryErrorIfNoRows();
            }
        }

        /// <summary>
        /// ExecuteScalar returns the first column of the first row, or null when nothing matches,
        /// and as string turns null or DBNull into null. For example, looking up "3B" when no such
        /// row exists compares null with "3B" and returns false. When the row exists, the stored
        /// code comes back and the == test succeeds.
        /// </summary>
        public bool Exists(string clsCode)
        {
            const string cmdText = @"SELECT ClsCode FROM Bd_Class WHERE ClsCode = ?";
            using (var cmd = CreateOleDbCommand(cmdText))
            {
                cmd.Parameters.AddWithValue("@ClsCode", clsCode);

                return (cmd.ExecuteScalar() as string) == clsCode;
            }
        }

        /// <summary>
        /// Deleting a code that does not exist raises no error.
        /// </summary>
        public void Delete(string clsCode)
        {
            const string deleteSql = @"DELETE FROM Bd_Class WHERE ClsCode = ?";
            using (var cmd = CreateOleDbCommand(deleteSql))
            {
                cmd.Parameters.AddWithValue("@ClsCode", clsCode);

                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Loads the stored row with the same ClsCode and returns true when ObjectsAreEqual finds
        /// that it differs from the given object, so unsaved edits on bdClass count as changes.
        /// </summary>
        public bool HasChanges(BdClass bdClass)
        {
            var entityFromDb = Get("ClsCode = ?", new DbParameter("ClsCode", bdClass.ClsCode));

            var hasChanges = !entityFromDb.ObjectsAreEqual(bdClass);
            return hasChanges;
        }

        /// <summary>
        /// Clears BarcodesNeedPrinting for each listed code, using a separate UPDATE command per
        /// code. An empty sequence runs nothing, and unknown codes affect no rows. No transaction
        /// is opened here, so codes processed before a failing one stay updated.
        /// </summary>
        public void MarkClassesAsPrinted(IEnumerable<string> clsCodes)
        {
            const string updateSql = @"UPDATE Bd_Class SET BarcodesNeedPrinting = ? WHERE ClsCode = ?";
            foreach (string clsCode in clsCodes)
            {
                using (var cmd = CreateOleDbCommand(updateSql))
                {
                    cmd.Parameters.AddWithValue("@BarcodesNeedPrinting", false);
                    cmd.Parameters.AddWithValue("@ClsCode", clsCode);

                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// ClsCode, YearCode, DeletedInd and BarcodesNeedPrinting are cast directly, so a NULL in
        /// any of them throws. The four counts are filled only from 32-bit integer columns and
        /// SortOrder only from 16-bit ones; for any other type, as gives null.
        /// </summary>
        protected override BdClass TransferFromReader(IDataReader rdr)
        {
            var bdClass = new BdClass
            {
                ClsCode = (string) rdr["ClsCode"],
                Description = rdr["Description"] as string,
                BooksAllowed = rdr["BooksAllowed"] as int?,
                ReservationsAllowed = rdr["ReservationsAllowed"] as int?,
                RenewalsAllowed = rdr["RenewalsAllowed"] as int?,
                LossesAllowed = rdr["LossesAllowed"] as int?,
                YearCode = (string) rdr["YearCode"],
                ClsCodeNextYear = rdr["ClsCodeNextYear"] as string,
                DeletedInd = (bool)rdr["DeletedInd"],
                BarcodesNeedPrinting = (bool) rdr["BarcodesNeedPrinting"],
                DateCreated = rdr["DateCreated"] as DateTime?,
                CreatedBy = rdr["CreatedBy"] as string,
                LastUpdated = rdr["LastUpdated"] as DateTime?,
                UpdatedBy = rdr["UpdatedBy"] as string,
                SortOrder = rdr["SortOrder"] as short?
            };

            return bdClass;
        }
    }
}
