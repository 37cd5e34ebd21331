/*
 * Stores and reads the fees borrowers have paid. Insert, Update and Delete write straight to the
 * BorrowerFeePaid table with positional OleDb parameters. Insert and Update share AddValues, so
 * their first seven parameters line up with the first seven columns of both statements. Reads go
 * through the base class, which this class supplies with the view query, an empty GROUP BY, a
 * newest-first order and the row mapping in TransferFromReader. The borrower, class and book
 * columns therefore exist only on reads.
 */
using System;
using System.Data;
using System.Data.OleDb;
using Syrenor.Zaldevex.Data.OleDb.Base;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;
using Syrenor.Lib.Common.Extensions;

namespace Syrenor.Zaldevex.Data.OleDb
{
    /// <summary>
    /// Repository for the fees borrowers pay, in the BorrowerFeePaid table keyed by the AutoNumber
    /// BorrowerFeePaidId; reads come from the BorrowerFeePaidViewModel view with the borrower,
    /// class and book.
    /// </summary>
    public class BorrowerFeePaidRepository : BaseReadableRepository<BorrowerFeePaidViewModel>, IBorrowerFeePaidRepository
    {
        public BorrowerFeePaidRepository(OleDbConnection connection) : base(connection)
        {
        }

        /// <summary>
        /// Reads use the view while writes use the table, so the name, class and book fields filled
        /// by TransferFromReader come only from the view and are never written back.
        /// </summary>
        public override string SelectSql => "SELECT * FROM BorrowerFeePaidViewModel";

        public override string GroupBySql => string.Empty;

        public override string OrderBySql => "ORDER BY PaidDate DESC";

        /// <summary>
        /// Returns the new BorrowerFeePaidId, read with @@IDENTITY on the same connection.
        /// </summary>
        public long Insert(BorrowerFeePaid borrowerFeePaid)
        {
            // OleDb binds each ? by position, not by parameter name. The parameters must therefore
            // be added in exactly this column order: the seven from AddValues, then DateCreated,
            // then CreatedBy.
            const string insertSql = @"INSERT INTO BorrowerFeePaid (PersonId, PaymentTypeCode, PaidDate, FeePaidAmount, Notes, Barcode,
                    Approved, DateCreated, CreatedBy)
                VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?)";

            using (var cmd = CreateOleDbCommand(insertSql))
            {
                AddValues(cmd, borrowerFeePaid);
                cmd.Parameters.AddWithValue("@DateCreated", borrowerFeePaid.DateCreated.GetDateTimeWithoutMilliseconds());
                cmd.Parameters.AddWithValue("@CreatedBy", borrowerFeePaid.CreatedBy.Truncate(30));
                cmd.ExecuteNonQueryErrorIfNoRows();

                cmd.CommandText = "SELECT @@IDENTITY";
                // Convert.ToInt64 accepts whatever numeric type the provider boxes the identity
                // value as.
                return Convert.ToInt64(cmd.ExecuteScalar());
            }
        }

        public void Update(BorrowerFeePaid borrowerFeePaid)
        {
            // The ten ? take the seven values from AddValues, then LastUpdated and UpdatedBy, and
            // last the key for the WHERE clause.
            const string updateSql = @"UPDATE BorrowerFeePaid SET PersonId = ?, PaymentTypeCode = ?, PaidDate = ?, FeePaidAmount = ?,
                    Notes = ?, Barcode = ?, Approved = ?, LastUpdated = ?, UpdatedBy = ?
                WHERE BorrowerFeePaidId = ?";

            using (var cmd = CreateOleDbCommand(updateSql))
            {
                AddValues(cmd, borrowerFeePaid);
                // A null LastUpdated or UpdatedBy is sent as DBNull.Value, which sets the column
                // to NULL.
                cmd.Parameters.AddWithValue("@LastUpdated", borrowerFeePaid.LastUpdated?.GetDateTimeWithoutMilliseconds() ?? (object)DBNull.Value);
                cmd.Parameters.AddWithValue("@UpdatedBy", borrowerFeePaid.UpdatedBy?.Truncate(30) ?? (object)DBNull.Value);
                cmd.Parameters.AddWithValue("@BorrowerFeePaidId", borrowerFeePaid.BorrowerFeePaidId);
                cmd.ExecuteNonQueryErrorIfNoRows();
            }
        }

        public void Delete(long borrowerFeePaidId)
        {
            // Plain ExecuteNonQuery ignores the affected row count, so deleting an id that is not
            // there raises nothing.
            using (var cmd = CreateOleDbCommand("DELETE FROM BorrowerFeePaid WHERE BorrowerFeePaidId = ?"))
            {
                cmd.Parameters.AddWithValue("@BorrowerFeePaidId", borrowerFeePaidId);
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Nullable text goes in as DBNull.Value when null; PersonId, PaidDate, FeePaidAmount and
        /// Approved are sent as they are.
        /// </summary>
        private static void AddValues(MyOleDbCommand cmd, BorrowerFeePaid borrowerFeePaid)
        {
            cmd.Parameters.AddWithValue("@PersonId", borrowerFeePaid.PersonId);
            cmd.Parameters.AddWithValue("@PaymentTypeCode", borrowerFeePaid.PaymentTypeCode ?? (object)DBNull.Value);
            cmd.Parameters.AddWithValue("@PaidDate", borrowerFeePaid.PaidDate.GetDateTimeWithoutMilliseconds());
            cmd.Parameters.AddWithValue("@FeePaidAmount", borrowerFeePaid.FeePaidAmount);
            cmd.Parameters.AddWithValue("@Notes", borrowerFeePaid.Notes ?? (object)DBNull.Value);
            cmd.Parameters.AddWithValue("@Barcode", borrowerFeePaid.Barcode ?? (object)DBNull.Value);
            cmd.Parameters.AddWithValue("@Approved", borrowerFeePaid.Approved);
        }

        protected override BorrowerFeePaidViewModel TransferFromReader(IDataReader rdr)
        {
            // Direct casts and Convert.ToInt64 throw on DBNull, so BorrowerFeePaidId, PersonId,
            // PaidDate, FeePaidAmount, Approved and DateCreated must hold values. An unboxing cast
            // such as (decimal) also needs the provider to return exactly that type. The as casts
            // give null for DBNull.
            return new BorrowerFeePaidViewModel
            {
                BorrowerFeePaidId = Convert.ToInt64(rdr["BorrowerFeePaidId"]),
                PersonId = Convert.ToInt64(rdr["PersonId"]),
                PaymentTypeCode = rdr["PaymentTypeCode"] as string,
                PaidDate = (DateTime)rdr["PaidDate"],
                FeePaidAmount = (decimal)rdr["FeePaidAmount"],
                Notes = rdr["Notes"] as string,
                Barcode = rdr["Barcode"] as string,
                Approved = (bool)rdr["Approved"],
                DateCreated = (DateTime)rdr["DateCreated"],
                CreatedBy = rdr["CreatedBy"] as string,
                LastUpdated = rdr["LastUpdated"] as DateTime?,
                UpdatedBy = rdr["UpdatedBy"] as string,
                ClsCode = rdr["ClsCode"] as string,
                ClsDescription = rdr["ClsDescription"] as string,
                BorrowerFirstNames = rdr["BorrowerFirstNames"] as string,
                BorrowerSurname = rdr["BorrowerSurname"] as string,
                BookTitle = rdr["BookTitle"] as string
            };
        }
    }
}
