/*
 * Reads and writes borrowers in the People table. Every read runs SelectSql, which adds each
 * borrower's summed FeePaidAmount through a correlated subquery on BorrowerFeePaid. The WHERE and
 * ORDER BY tail is passed to GetList, or written inline in Get, and each row is mapped with
 * TransferFromReader. Insert and Update share AddValues for their first fourteen positional
 * parameters, then append the audit columns and, for Update, the key. The single-value checks
 * Exists, BarcodeExists and GetYearNoForBorrower use ExecuteScalar instead of the mapper.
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
    /// Repository for the borrowers in the People table, keyed by the AutoNumber PersonId. Reads
    /// carry the sum of the fees each borrower has paid.
    /// </summary>
    public class BorrowerRepository : BaseRepository, IBorrowerRepository
    {
        /// <summary>
        /// The readers append their own WHERE and ORDER BY clauses.
        /// </summary>
        private const string SelectSql = @"SELECT p.*,
                (SELECT SUM(f.FeePaidAmount) FROM BorrowerFeePaid f WHERE f.PersonId = p.PersonId) AS FeePaidAmount
            FROM People p";

        public BorrowerRepository(OleDbConnection connection) : base(connection)
        {
        }

        /// <summary>
        /// Returns null when no row has that PersonId; at most the first row is read.
        /// </summary>
        public Borrower Get(long personId)
        {
            BorrowerInclFeeViewModel borrower = null;
            using (var cmd = CreateOleDbCommand(SelectSql + " WHERE p.PersonId = ?"))
            {
                cmd.Parameters.AddWithValue("@PersonId", personId);
                var rdr = cmd.ExecuteReader();
                if (rdr.Read())
                {
                    borrower = TransferFromReader(rdr);
                }
                rdr.Close();
            }
            return borrower;
        }

        /// <summary>
        /// The year of the borrower's class; 0 when the borrower, the class or its year is missing.
        /// </summary>
        public short GetYearNoForBorrower(long personId)
        {
            // Access SQL needs the first join in parentheses before a second join can follow it.
            const string sql = @"SELECT y.YEAR_NO FROM (People p INNER JOIN Bd_Class c ON c.ClsCode = p.ClsCode)
                INNER JOIN ABRA_BD_YEAR y ON y.YEAR_CODE = c.YearCode WHERE p.PersonId = ?";
            using (var cmd = CreateOleDbCommand(sql))
            {
                cmd.Parameters.AddWithValue("@PersonId", personId);
                // ExecuteScalar gives null when no row joins and DBNull when YEAR_NO is empty. The
                // as cast matches only a boxed Int16, so those cases, and any other numeric type,
                // end as 0.
                return cmd.ExecuteScalar() as short? ?? 0;
            }
        }

        public bool Exists(long personId)
        {
            using (var cmd = CreateOleDbCommand("SELECT PersonId FROM People WHERE PersonId = ?"))
            {
                cmd.Parameters.AddWithValue("@PersonId", personId);
                // ExecuteScalar returns null only when the query finds no row.
                return cmd.ExecuteScalar() != null;
            }
        }

        /// <summary>
        /// The parameters follow the column list by position; the new PersonId is read with
        /// @@IDENTITY on the same connection.
        /// </summary>
        public long Insert(Borrower borrower)
        {
            // Sixteen ? in column order: the fourteen from AddValues, then DateCreated and
            // CreatedBy, each sent as DBNull.Value when null.
            const string insertSql = @"INSERT INTO People (FirstNames, Surname, Gender, ClsCode, ClsCodeNextYear, DeletedInd,
                    Notes, Barcode, Username, PasswordHash, BooksAllowed, ReservationsAllowed, RenewalsAllowed, LossesAllowed,
                    DateCreated, CreatedBy)
                VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";

            using (var cmd = CreateOleDbCommand(insertSql))
            {
                AddValues(cmd, borrower);
                cmd.Parameters.AddWithValue("@DateCreated", borrower.DateCreated?.GetDateTimeWithoutMilliseconds() ?? (object)DBNull.Value);
                cmd.Parameters.AddWithValue("@CreatedBy", borrower.CreatedBy?.Truncate(30) ?? (object)DBNull.Value);
                cmd.ExecuteNonQueryErrorIfNoRows();

                cmd.CommandText = "SELECT @@IDENTITY";
                return Convert.ToInt64(cmd.ExecuteScalar());
            }
        }

        public void Update(Borrower borrower)
        {
            // Seventeen ? in order: the fourteen from AddValues, then LastUpdated and UpdatedBy,
            // and PersonId for the WHERE clause last.
            const string updateSql = @"UPDATE People SET FirstNames = ?, Surname = ?, Gender = ?, ClsCode = ?, ClsCodeNextYear = ?,
                    DeletedInd = ?, Notes = ?, Barcode = ?, Username = ?, PasswordHash = ?, BooksAllowed = ?, ReservationsAllowed = ?,
                    RenewalsAllowed = ?, LossesAllowed = ?, LastUpdated = ?, UpdatedBy = ?
                WHERE PersonId = ?";

            using (var cmd = CreateOleDbCommand(updateSql))
            {
                AddValues(cmd, borrower);
                cmd.Parameters.AddWithValue("@LastUpdated", borrower.LastUpdated?.GetDateTimeWithoutMilliseconds() ?? (object)DBNull.Value);
                cmd.Parameters.AddWithValue("@UpdatedBy", borrower.UpdatedBy?.Truncate(30) ?? (object)DBNull.Value);
                cmd.Parameters.AddWithValue("@PersonId", borrower.PersonId);
                cmd.ExecuteNonQueryErrorIfNoRows();
            }
        }

        public bool BarcodeExists(string barcode)
        {
            // The lookup ignores DeletedInd, so a barcode held by a deleted borrower still counts
            // as taken.
            using (var cmd = CreateOleDbCommand("SELECT PersonId FROM People WHERE Barcode = ?"))
            {
                cmd.Parameters.AddWithValue("@Barcode", barcode);
                return cmd.ExecuteScalar() != null;
            }
        }

        /// <summary>
        /// Matches ClsCode exactly and sorts by surname, then first names; deleted borrowers are
        /// not filtered out.
        /// </summary>
        public IList<BorrowerInclFeeViewModel> GetForClass(string clsCode)
        {
            return GetList(" WHERE p.ClsCode = ? ORDER BY p.Surname, p.FirstNames", clsCode);
        }

        public BorrowerInclFeeViewModel GetBorrowerByBarcode(string barcode)
        {
            // The query has no ORDER BY, so when several borrowers share a barcode, the one
            // returned is whichever row the database gives first. Null comes back when none match.
            var borrowers = GetList(" WHERE p.Barcode = ?", barcode);
            return borrowers.Count > 0 ? borrowers[0] : null;
        }

        public IEnumerable<BorrowerInclFeeViewModel> GetByName(string borrowerFirstNames, string borrowerSurname, string gender)
        {
            // Each value is compared with =, so a null name or gender, sent as DBNull, matches no
            // row.
            return GetList(" WHERE p.FirstNames = ? AND p.Surname = ? AND p.Gender = ?", borrowerFirstNames, borrowerSurname, gender);
        }

        public IList<BorrowerInclFeeViewModel> GetAll()
        {
            // There is no WHERE clause, so deleted borrowers are included, sorted by surname, then
            // first names.
            return GetList(" ORDER BY p.Surname, p.FirstNames");
        }

        /// <summary>
        /// The borrowers who have a copy of the ISBN on loan and have written no review of it.
        /// </summary>
        public IEnumerable<BorrowerInclFeeViewModel> GetAllUnreviewedForIsbn(string isbn)
        {
            // A borrower qualifies while a loan of a copy with this ISBN is neither returned nor
            // lost. The r.PersonId IS NOT NULL filter matters: NOT IN against a list holding a
            // NULL is never true, which would drop every borrower.
            return GetList(@" WHERE p.PersonId IN (SELECT t.PERSON_ID FROM tblTrans t INNER JOIN catalogue c ON c.barcode = t.Barcode
                        WHERE c.isbn = @Isbn AND t.DateReturned IS NULL AND t.DateLost IS NULL)
                    AND p.PersonId NOT IN (SELECT r.PersonId FROM Reviews r WHERE r.Isbn = @Isbn AND r.PersonId IS NOT NULL)
                ORDER BY p.Surname, p.FirstNames", isbn);
        }

        public void Delete(long personId)
        {
            // The row count from ExecuteNonQuery is not checked, so an unknown PersonId raises no
            // error here.
            using (var cmd = CreateOleDbCommand("DELETE FROM People WHERE PersonId = ?"))
            {
                cmd.Parameters.AddWithValue("@PersonId", personId);
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Each value fills the next ? after SelectSql, in order.
        /// </summary>
        private List<BorrowerInclFeeViewModel> GetList(string whereAndOrderSql, params object[] values)
        {
            // An empty list, never null, comes back when nothing matches.
            var list = new List<BorrowerInclFeeViewModel>();
            using (var cmd = CreateOleDbCommand(SelectSql + whereAndOrderSql))
            {
                foreach (var value in values)
                {
                    // Names are built from the running count, e.g. @Value0 then @Value1, which
                    // keeps them distinct while OleDb binds them by position. A null value is sent
                    // as DBNull.Value.
                    cmd.Parameters.AddWithValue("@Value" + cmd.Parameters.Count, value ?? DBNull.Value);
                }
                var rdr = cmd.ExecuteReader();
                while (rdr.Read())
                {
                    list.Add(TransferFromReader(rdr));
                }
                rdr.Close();
            }
            return list;
        }

        /// <summary>
        /// The fourteen values Insert and Update share, in their column order.
        /// </summary>
        private static void AddValues(MyOleDbCommand cmd, Borrower borrower)
        {
            // Surname and ClsCode have no DBNull fallback and are sent as they are. The other text
            // fields and the nullable counts become DBNull.Value when null.
            cmd.Parameters.AddWithValue("@FirstNames", borrower.FirstNames ?? (object)DBNull.Value);
            cmd.Parameters.AddWithValue("@Surname", borrower.Surname);
            cmd.Parameters.AddWithValue("@Gender", borrower.Gender ?? (object)DBNull.Value);
            cmd.Parameters.AddWithValue("@ClsCode", borrower.ClsCode);
            // Blank or whitespace-only text, such as "  ", is stored as NULL rather than as the
            // text itself; Barcode below follows the same rule.
            cmd.Parameters.AddWithValue("@ClsCodeNextYear", string.IsNullOrWhiteSpace(borrower.ClsCodeNextYear) ? DBNull.Value : (object)borrower.ClsCodeNextYear);
            cmd.Parameters.AddWithValue("@DeletedInd", borrower.DeletedInd);
            cmd.Parameters.AddWithValue("@Notes", borrower.Notes ?? (object)DBNull.Value);
            cmd.Parameters.AddWithValue("@Barcode", string.IsNullOrWhiteSpace(borrower.Barcode) ? DBNull.Value : (object)borrower.Barcode);
            cmd.Parameters.AddWithValue("@Username", borrower.Username ?? (object)DBNull.Value);
            cmd.Parameters.AddWithValue("@PasswordHash", borrower.PasswordHash ?? (object)DBNull.Value);
            cmd.Parameters.AddWithValue("@BooksAllowed", borrower.BooksAllowed ?? (object)DBNull.Value);
            cmd.Parameters.AddWithValue("@ReservationsAllowed", borrower.ReservationsAllowed ?? (object)DBNull.Value);
            cmd.Parameters.AddWithValue("@RenewalsAllowed", borrower.RenewalsAllowed ?? (object)DBNull.Value);
            cmd.Parameters.AddWithValue("@LossesAllowed", borrower.LossesAllowed ?? (object)DBNull.Value);
        }

        /// <summary>
        /// PersonId, Surname, ClsCode and DeletedInd must hold values; a borrower with no fees paid
        /// has a FeePaidAmount of 0.
        /// </summary>
        private static BorrowerInclFeeViewModel TransferFromReader(IDataReader rdr)
        {
            // The SUM subquery yields NULL when the borrower has no BorrowerFeePaid rows, hence
            // the DBNull test before Convert.ToDecimal. The as int? and as DateTime? casts match
            // only exactly those boxed types and give null for DBNull.
            return new BorrowerInclFeeViewModel
            {
                PersonId = Convert.ToInt64(rdr["PersonId"]),
                FirstNames = rdr["FirstNames"] as string,
                Surname = (string)rdr["Surname"],
                Gender = rdr["Gender"] as string,
                ClsCode = (string)rdr["ClsCode"],
                ClsCodeNextYear = rdr["ClsCodeNextYear"] as string,
                DeletedInd = (bool)rdr["DeletedInd"],
                Notes = rdr["Notes"] as string,
                DateCreated = rdr["DateCreated"] as DateTime?,
                CreatedBy = rdr["CreatedBy"] as string,
                LastUpdated = rdr["LastUpdated"] as DateTime?,
                UpdatedBy = rdr["UpdatedBy"] as string,
                Barcode = rdr["Barcode"] as string,
                Username = rdr["Username"] as string,
                PasswordHash = rdr["PasswordHash"] as string,
                BooksAllowed = rdr["BooksAllowed"] as int?,
                ReservationsAllowed = rdr["ReservationsAllowed"] as int?,
                RenewalsAllowed = rdr["RenewalsAllowed"] as int?,
                LossesAllowed = rdr["LossesAllowed"] as int?,
                FeePaidAmount = rdr["FeePaidAmount"] == DBNull.Value ? 0m : Convert.ToDecimal(rdr["FeePaidAmount"])
            };
        }
    }
}
