/*
 * Reads rows from the refBookTransView view into RefBookTransView objects, each query ordered by
 * Title. Every public method builds its SQL text and creates a command through the base class's
 * CreateOleDbCommand. It then binds the values, maps every row through CreateRecord into a list
 * and closes the reader before returning, so callers get a fully built list and never an open
 * reader. GetForDateRangeAndLocation and GetNotBorrowedForDateAndLocation build the WHERE clause
 * from optional filters, while the other three use one fixed condition.
 */
using Syrenor.Zaldevex.Data.OleDb.Base;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Text;
using Syrenor.Lib.Common.Extensions;

namespace Syrenor.Zaldevex.Data.OleDb
{
    public class RefBookTransViewRepository : BaseRepository, IRefBookTransViewRepository
    {
        public RefBookTransViewRepository(OleDbConnection connection) : base(connection)
        {
        }

        /// <summary>
        /// A filter is added only when its argument has a value: a null date or a null, empty or
        /// whitespace-only code drops that condition, and with no filters at all the query returns
        /// the whole view. Conditions are joined with AND, so a row must pass every filter given.
        /// </summary>
        public IEnumerable<RefBookTransView> GetForDateRangeAndLocation(DateTime? fromDate, DateTime? toDate, string libraryCode, string locnCode)
        {
            var criteria = new StringBuilder();

            if (fromDate.HasValue)
            {
                if (criteria.Length > 0)
                    criteria.Append(" AND ");

                criteria.Append("[TransactionDate] >= @fromDate ");
            }

            if (toDate.HasValue)
            {
                if (criteria.Length > 0)
                    criteria.Append(" AND ");

                // The upper bound is moved to 23:59:59 of its own day, so transactions later on
                // that day still match; a toDate at 10:15 becomes that day's 23:59:59, and any
                // time part the caller passed is replaced.
                toDate = new DateTime(toDate.Value.Year, toDate.Value.Month, toDate.Value.Day, 23, 59, 59);
                criteria.Append("[TransactionDate] <= @toDate ");
            }

            if (!string.IsNullOrWhiteSpace(libraryCode))
            {
                if (criteria.Length > 0)
                    criteria.Append(" AND ");

                criteria.Append("[libraryCode] = @libraryCode ");
            }

            if (!string.IsNullOrWhiteSpace(locnCode))
            {
                if (criteria.Length > 0)
                    criteria.Append(" AND ");

                criteria.Append("[LocnCode] = @LocnCode ");
            }

            // When criteria is empty the WHERE keyword is left out rather than left dangling.
            var sql = "SELECT * FROM [refBookTransView]" + (criteria.Length > 0 ? " WHERE " + criteria : "") + " ORDER BY [Title]";

            // OleDb binds parameters by position, not by name, so the values are added in the same
            // order and under the same tests as the placeholders above: fromDate, toDate,
            // libraryCode, LocnCode. Changing one block without the other would shift values onto
            // the wrong placeholders.
            using (var cmd = CreateOleDbCommand(sql))
            {
                if (fromDate.HasValue)
                    cmd.Parameters.AddWithValue("fromDate", fromDate.GetDateTimeWithoutMilliseconds());
                // This binds the adjusted end-of-day value, not the toDate the caller passed.
                if (toDate.HasValue)
                    cmd.Parameters.AddWithValue("toDate", toDate.GetDateTimeWithoutMilliseconds());
                if (!string.IsNullOrWhiteSpace(libraryCode))
                    cmd.Parameters.AddWithValue("libraryCode", libraryCode);
                if (!string.IsNullOrWhiteSpace(locnCode))
                    cmd.Parameters.AddWithValue("LocnCode", locnCode);

                var reader = cmd.ExecuteReader();

                var records = new List<RefBookTransView>();

                while (reader.Read())
                {
                    records.Add(CreateRecord(reader));
                }

                reader.Close();

                return records;
            }
        }

        /// <summary>
        /// The comparison is strict, so rows created exactly at beforeCreationDate are excluded,
        /// and rows whose FirstDateCreated is NULL never satisfy it.
        /// </summary>
        public IEnumerable<RefBookTransView> GetWhereCreationDateBefore(DateTime beforeCreationDate)
        {
            var sql = new StringBuilder("[FirstDateCreated] < @BeforeCreationDate");

            using (var cmd = CreateOleDbCommand("SELECT * FROM [refBookTransView] WHERE " + sql + " ORDER BY [Title]"))
            {
                cmd.Parameters.AddWithValue("@BeforeCreationDate", beforeCreationDate.GetDateTimeWithoutMilliseconds());

                var reader = cmd.ExecuteReader();

                var records = new List<RefBookTransView>();

                while (reader.Read())
                {
                    records.Add(CreateRecord(reader));
                }

                reader.Close();

                return records;
            }
        }
        
        /// <summary>
        /// Only strictly earlier years match: a publicationYear of 1990 returns 1989 and before but
        /// not 1990. Rows with a NULL PublicationYear fail the comparison and are only reached
        /// through GetWherePublishedYearIsNull.
        /// </summary>
        public IEnumerable<RefBookTransView> GetWherePublishedYearBefore(int publicationYear)
        {
            var sql = new StringBuilder("[PublicationYear] < @publicationYear ");

            using (var cmd = CreateOleDbCommand("SELECT * FROM [refBookTransView] WHERE " + sql + " ORDER BY [Title]"))
            {
                cmd.Parameters.AddWithValue("publicationYear", publicationYear);

                var reader = cmd.ExecuteReader();

                var records = new List<RefBookTransView>();

                while (reader.Read())
                {
                    records.Add(CreateRecord(reader));
                }

                reader.Close();

                return records;
            }
        }

        public IEnumerable<RefBookTransView> GetWherePublishedYearIsNull()
        {
            var sql = new StringBuilder("[PublicationYear] IS NULL");

            using (var cmd = CreateOleDbCommand("SELECT * FROM [refBookTransView] WHERE " + sql + " ORDER BY [Title]"))
            {
                var reader = cmd.ExecuteReader();

                var records = new List<RefBookTransView>();

                while (reader.Read())
                {
                    records.Add(CreateRecord(reader));
                }

                reader.Close();

                return records;
            }
        }

        /// <summary>
        /// The LastBorrowed condition is always present and the code filters are optional. A book
        /// with a NULL LastBorrowed fails the &lt; comparison, so it does not appear in the result.
        /// </summary>
        public IEnumerable<RefBookTransView> GetNotBorrowedForDateAndLocation(DateTime beforeDate, string libraryCode, string locnCode)
        {
            var criteria = new StringBuilder("[LastBorrowed] < @BeforeDate ");

            if (!string.IsNullOrWhiteSpace(libraryCode))
            {
                if (criteria.Length > 0)
                    criteria.Append(" AND ");

                criteria.Append("[libraryCode] = @libraryCode ");
            }

            if (!string.IsNullOrWhiteSpace(locnCode))
            {
                if (criteria.Length > 0)
                    criteria.Append(" AND ");

                criteria.Append("[LocnCode] = @LocnCode ");
            }

            var sql = "SELECT * FROM [refBookTransView] WHERE " + criteria + " ORDER BY [Title]";

            using (var cmd = CreateOleDbCommand(sql))
            {
                // Bound first because its placeholder opens the WHERE clause; the optional code
                // parameters follow in placeholder order.
                cmd.Parameters.AddWithValue("@BeforeDate", beforeDate.GetDateTimeWithoutMilliseconds());

                if (!string.IsNullOrWhiteSpace(libraryCode))
                    cmd.Parameters.AddWithValue("libraryCode", libraryCode);
                if (!string.IsNullOrWhiteSpace(locnCode))
                    cmd.Parameters.AddWithValue("LocnCode", locnCode);

                var reader = cmd.ExecuteReader();

                var records = new List<RefBookTransView>();

                while (reader.Read())
                {
                    records.Add(CreateRecord(reader));
                }

                reader.Close();

                return records;
            }
        }

        /// <summary>
        /// Maps the row the reader is positioned on. Isbn and IsActive are cast directly and throw
        /// InvalidCastException on NULL, as do BookCount and TransCount through Convert.ToInt16;
        /// the other text and date columns become null through as. PublicationYear is turned into
        /// text and then parsed, with NULL mapped to null, and a NULL TransRenewalCount maps to 0.
        /// Values above 32767 in the count or year columns throw OverflowException.
        /// </summary>
        private RefBookTransView CreateRecord(OleDbDataReader reader)
        {
            var record = new RefBookTransView
            {
                Isbn = (string) reader["Isbn"],
                Title = reader["Title"] as string,
                Author = reader["Author"] as string,
                BookCount = Convert.ToInt16(reader["BookCount"]),
                LastBorrowed = reader["LastBorrowed"] as DateTime?,
                FirstBorrowed = reader["FirstBorrowed"] as DateTime?,
                PublicationYear = reader["PublicationYear"] == DBNull.Value ? (short?) null : Convert.ToInt16(reader["PublicationYear"].ToString()),
                FirstDateCreated = reader["FirstDateCreated"] as DateTime?,
                TransCount = Convert.ToInt16(reader["TransCount"]),
                TransRenewalCount = reader["TransRenewalCount"] == DBNull.Value ? (short) 0 : Convert.ToInt16(reader["TransRenewalCount"]),
                LibraryCode = reader["libraryCode"] as string,
                LocnCode = reader["LocnCode"] as string,
                ClassCode = reader["ClassCode"] as string,
                SubjectDescription = reader["SubjectDescription"] as string,
                IsActive = (bool) reader["IsActive"]
            };

            return record;
        }
    }
}
