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
    /// Repository for the BookQuarantine table, keyed by the AutoNumber BookQuarantineId.
    /// </summary>
    public class BookQuarantineRepository : BaseReadableRepository<BookQuarantine>, IBookQuarantineRepository
    {
        public BookQuarantineRepository(OleDbConnection connection) : base(connection)
        {
        }

        /// <summary>
        /// With no GROUP BY or ORDER BY, rows come back in whatever order the database gives.
        /// </summary>
        public override string SelectSql => "SELECT * FROM BookQuarantine";

        public override string GroupBySql => string.Empty;

        public override string OrderBySql => string.Empty;

        /// <summary>
        /// Returns the new BookQuarantineId, read with @@IDENTITY on the same connection.
        /// </summary>
        public long Insert(BookQuarantine bookQuarantine)
        {
            // OleDb binds ? by position, not by parameter name, so AddValues must add its ten
            // values in this column order.
            const string insertSql = @"INSERT INTO BookQuarantine (Barcode, DateQuarantined, QuarantinedBy, QuarantineUntilDate,
                    LibraryCode, LocnCode, OriginalLocnCode, DateRemovedFromQuarantine, RemovedFromQuarantineBy, Notes)
                VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";

            using (var cmd = CreateOleDbCommand(insertSql))
            {
                AddValues(cmd, bookQuarantine);
                cmd.ExecuteNonQueryErrorIfNoRows();

                // @@IDENTITY returns the last AutoNumber made on this connection, so it must run
                // on the same command straight after the insert.
                cmd.CommandText = "SELECT @@IDENTITY";
                return Convert.ToInt64(cmd.ExecuteScalar());
            }
        }

        public void Update(BookQuarantine bookQuarantine)
        {
            const string updateSql = @"UPDATE BookQuarantine SET Barcode = ?, DateQuarantined = ?, QuarantinedBy = ?,
                    QuarantineUntilDate = ?, LibraryCode = ?, LocnCode = ?, OriginalLocnCode = ?, DateRemovedFromQuarantine = ?,
                    RemovedFromQuarantineBy = ?, Notes = ?
                WHERE BookQuarantineId = ?";

            using (var cmd = CreateOleDbCommand(updateSql))
            {
                AddValues(cmd, bookQuarantine);
                // Added after the ten shared values because the WHERE ? is the eleventh
                // placeholder.
                cmd.Parameters.AddWithValue("@BookQuarantineId", bookQuarantine.BookQuarantineId);
                cmd.ExecuteNonQueryErrorIfNoRows();
            }
        }

        private static void AddValues(MyOleDbCommand cmd, BookQuarantine bookQuarantine)
        {
            cmd.Parameters.AddWithValue("@Barcode", bookQuarantine.Barcode);
            cmd.Parameters.AddWithValue("@DateQuarantined", bookQuarantine.DateQuarantined.GetDateTimeWithoutMilliseconds());
            // A null value must go in as DBNull.Value; the name is passed through Truncate(30)
            // first.
            cmd.Parameters.AddWithValue("@QuarantinedBy", bookQuarantine.QuarantinedBy?.Truncate(30) ?? (object)DBNull.Value);
            cmd.Parameters.AddWithValue("@QuarantineUntilDate", bookQuarantine.QuarantineUntilDate.GetDateTimeWithoutMilliseconds());
            cmd.Parameters.AddWithValue("@LibraryCode", bookQuarantine.LibraryCode ?? (object)DBNull.Value);
            cmd.Parameters.AddWithValue("@LocnCode", bookQuarantine.LocnCode ?? (object)DBNull.Value);
            cmd.Parameters.AddWithValue("@OriginalLocnCode", bookQuarantine.OriginalLocnCode ?? (object)DBNull.Value);
            // ?. makes the whole value null when there is no removal date, and ?? then writes
            // DBNull.
            cmd.Parameters.AddWithValue("@DateRemovedFromQuarantine", bookQuarantine.DateRemovedFromQuarantine?.GetDateTimeWithoutMilliseconds() ?? (object)DBNull.Value);
            cmd.Parameters.AddWithValue("@RemovedFromQuarantineBy", bookQuarantine.RemovedFromQuarantineBy?.Truncate(30) ?? (object)DBNull.Value);
            cmd.Parameters.AddWithValue("@Notes", bookQuarantine.Notes ?? (object)DBNull.Value);
        }

        protected override BookQuarantine TransferFromReader(IDataReader rdr)
        {
            var bookQuarantine = new BookQuarantine();
            Fill(bookQuarantine, rdr);
            return bookQuarantine;
        }

        /// <summary>
        /// Also fills the quarantine half of a BookQuarantineViewModel.
        /// </summary>
        internal static void Fill(BookQuarantine bookQuarantine, IDataReader rdr)
        {
            // Convert.ToInt64 accepts whichever integer type the AutoNumber comes back as.
            bookQuarantine.BookQuarantineId = Convert.ToInt64(rdr["BookQuarantineId"]);
            // Barcode and the two quarantine dates are cast directly and throw on NULL; the other
            // columns read NULL as null.
            bookQuarantine.Barcode = (string)rdr["Barcode"];
            bookQuarantine.DateQuarantined = (DateTime)rdr["DateQuarantined"];
            bookQuarantine.QuarantinedBy = rdr["QuarantinedBy"] as string;
            bookQuarantine.QuarantineUntilDate = (DateTime)rdr["QuarantineUntilDate"];
            bookQuarantine.LibraryCode = rdr["LibraryCode"] as string;
            bookQuarantine.LocnCode = rdr["LocnCode"] as string;
            bookQuarantine.OriginalLocnCode = rdr["OriginalLocnCode"] as string;
            bookQuarantine.DateRemovedFromQuarantine = rdr["DateRemovedFromQuarantine"] as DateTime?;
            bookQuarantine.RemovedFromQuarantineBy = rdr["RemovedFromQuarantineBy"] as string;
            bookQuarantine.Notes = rdr["Notes"] as string;
        }
    }
}
