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
    /// Repository for the BookRequest table, keyed by the AutoNumber BookRequestId.
    /// </summary>
    public class BookRequestRepository : BaseReadableRepository<BookRequest>, IBookRequestRepository
    {
        public BookRequestRepository(OleDbConnection connection) : base(connection)
        {
        }

        public override string SelectSql => "SELECT * FROM BookRequest";

        public override string GroupBySql => string.Empty;

        /// <summary>
        /// Oldest request first, so requests are listed in the order they came in.
        /// </summary>
        public override string OrderBySql => "ORDER BY RequestDate";

        /// <summary>
        /// Returns the new BookRequestId, read with @@IDENTITY on the same connection.
        /// </summary>
        public long Insert(BookRequest bookRequest)
        {
            // Six ? bound by position from AddValues; Update adds BookRequestId as a seventh for
            // its WHERE.
            const string insertSql = @"INSERT INTO BookRequest (RequestDate, RequestedBy, PersonId, BookTitle, ISBN, Notes)
                VALUES (?, ?, ?, ?, ?, ?)";

            using (var cmd = CreateOleDbCommand(insertSql))
            {
                AddValues(cmd, bookRequest);
                cmd.ExecuteNonQueryErrorIfNoRows();

                // @@IDENTITY gives the last AutoNumber on this connection, so it must follow the
                // insert on the same command.
                cmd.CommandText = "SELECT @@IDENTITY";
                return Convert.ToInt64(cmd.ExecuteScalar());
            }
        }

        public void Update(BookRequest bookRequest)
        {
            const string updateSql = @"UPDATE BookRequest SET RequestDate = ?, RequestedBy = ?, PersonId = ?, BookTitle = ?, ISBN = ?,
                    Notes = ?
                WHERE BookRequestId = ?";

            using (var cmd = CreateOleDbCommand(updateSql))
            {
                AddValues(cmd, bookRequest);
                cmd.Parameters.AddWithValue("@BookRequestId", bookRequest.BookRequestId);
                cmd.ExecuteNonQueryErrorIfNoRows();
            }
        }

        public void Delete(long requestId)
        {
            using (var cmd = CreateOleDbCommand("DELETE FROM BookRequest WHERE BookRequestId = ?"))
            {
                cmd.Parameters.AddWithValue("@BookRequestId", requestId);
                // Plain ExecuteNonQuery: deleting an id that is not there changes nothing and
                // raises no error.
                cmd.ExecuteNonQuery();
            }
        }

        private static void AddValues(MyOleDbCommand cmd, BookRequest bookRequest)
        {
            cmd.Parameters.AddWithValue("@RequestDate", bookRequest.RequestDate.GetDateTimeWithoutMilliseconds());
            cmd.Parameters.AddWithValue("@RequestedBy", bookRequest.RequestedBy ?? (object)DBNull.Value);
            // PersonId is optional; null is written as DBNull.Value.
            cmd.Parameters.AddWithValue("@PersonId", bookRequest.PersonId ?? (object)DBNull.Value);
            cmd.Parameters.AddWithValue("@BookTitle", bookRequest.BookTitle ?? (object)DBNull.Value);
            cmd.Parameters.AddWithValue("@ISBN", bookRequest.ISBN ?? (object)DBNull.Value);
            cmd.Parameters.AddWithValue("@Notes", bookRequest.Notes ?? (object)DBNull.Value);
        }

        protected override BookRequest TransferFromReader(IDataReader rdr)
        {
            // RequestDate is cast directly and throws on NULL; Convert.ToInt64 takes whichever
            // integer type PersonId comes back as, and only runs when the column is not NULL.
            return new BookRequest
            {
                BookRequestId = Convert.ToInt64(rdr["BookRequestId"]),
                RequestDate = (DateTime)rdr["RequestDate"],
                RequestedBy = rdr["RequestedBy"] as string,
                PersonId = rdr["PersonId"] == DBNull.Value ? (long?)null : Convert.ToInt64(rdr["PersonId"]),
                BookTitle = rdr["BookTitle"] as string,
                ISBN = rdr["ISBN"] as string,
                Notes = rdr["Notes"] as string
            };
        }
    }
}
