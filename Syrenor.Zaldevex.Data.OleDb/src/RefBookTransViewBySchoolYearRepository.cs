/*
 * Reads per-title borrowing figures split by school year. It can be filtered by a range on
 * [bci].[dcrt], a branch code and a location code. GetForDateRangeAndLocation builds the WHERE
 * fragment and matching positional parameters, appends the fragment and ORDER BY title to the
 * select constant, then runs the command. Rows are mapped by PopulateModel into a list.
 */
using Syrenor.Zaldevex.Data.OleDb.Base;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;
using Syrenor.Lib.Common.Extensions;
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Text;

namespace Syrenor.Zaldevex.Data.OleDb
{
    public partial class RefBookTransViewBySchoolYearRepository : BaseRepository, IRefBookTransViewBySchoolYearRepository
    {
        /// <summary>
        /// Gives the connection to the base class, which CreateOleDbCommand uses when the query
        /// runs.
        /// </summary>
        public RefBookTransViewBySchoolYearRepository(OleDbConnection connection)
            : base(connection)
        {

        }

        /// <summary>
        /// Any filter left null, empty or whitespace-only is skipped, so passing none returns every
        /// row sorted by title. Conditions use unnamed ? markers that OLE DB fills by position.
        /// </summary>
        public IEnumerable<RefBookTransViewBySchoolYear> GetForDateRangeAndLocation(DateTime? fromDate, DateTime? toDate, string libraryCode, string locnCode)
        {
            StringBuilder whereCond = new StringBuilder();

            if (fromDate.HasValue)
            {
                // Adds the AND joiner only when a condition is already present.
                if (whereCond.Length > 0)
                {
                    whereCond.Append(" AND ");
                }
                whereCond.Append("[bci].[dcrt] >= ?");
            }
            if (toDate.HasValue)
            {
                if (whereCond.Length > 0)
                {
                    whereCond.Append(" AND ");
                }
                // Stretches the end date to 23:59:59 of that day so it is inclusive. An input of
                // 08:15 still matches a row created at 17:00 the same day. The start date keeps
                // whatever time it had.
                toDate = new DateTime(toDate.Value.Year, toDate.Value.Month, toDate.Value.Day, 23, 59, 59);
                whereCond.Append("[bci].[dcrt] <= ?");
            }
            if (!string.IsNullOrWhiteSpace(libraryCode))
            {
                if (whereCond.Length > 0)
                {
                    whereCond.Append(" AND ");
                }
                whereCond.Append("[bci].[branchCode] = ?");
            }

            if (!string.IsNullOrWhiteSpace(locnCode))
            {
                if (whereCond.Length > 0)
                {
                    whereCond.Append(" AND ");
                }
                whereCond.Append("[bci].[locnCode] = ?");
            }

            // "1 = 1" keeps a valid condition after the select text when no filter was supplied.
            // ORDER BY sorts the list by title.
            String sql = SQL_SELECT_FOR_DATE_RANGE_AND_LOCATION +
                ((whereCond.Length == 0) ? "1 = 1" : whereCond.ToString())
                + " ORDER BY [bm].[title];";
            // Parameters must follow the order the conditions were written in: from, to, library,
            // location. Their names are ignored in binding, so a change in order silently
            // mismatches values.
            using (var cmd = CreateOleDbCommand(sql))
            {
                if (fromDate.HasValue)
                {
                    cmd.Parameters.AddWithValue("transDate1", fromDate.GetDateTimeWithoutMilliseconds());
                }
                if (toDate.HasValue)
                {
                    // Sends the end-of-day value set above rather than the caller's original time.
                    cmd.Parameters.AddWithValue("transDate2", toDate.GetDateTimeWithoutMilliseconds());
                }


                if (!string.IsNullOrWhiteSpace(libraryCode))
                {
                    cmd.Parameters.AddWithValue("libraryCode", libraryCode);
                }

                if (!string.IsNullOrWhiteSpace(locnCode))
                {
                    cmd.Parameters.AddWithValue("locnCode", locnCode);
                }

                // Collects every row before returning, so the caller gets a complete list; an
                // empty result is an empty list, not null.
                OleDbDataReader dr = cmd.ExecuteReader();

                List<RefBookTransViewBySchoolYear> records = new List<RefBookTransViewBySchoolYear>();
                while (dr.Read())
                {
                    records.Add(PopulateModel(dr));
                }
                dr.Close();

                return records;
            }

        }

        /// <summary>
        /// Fills one record from the reader's current row; the caller's loop advances the reader.
        /// </summary>
        private RefBookTransViewBySchoolYear PopulateModel(OleDbDataReader dr)
        {
            // isbn, isActive and the three counts must not be DBNull: the casts and
            // Convert.ToInt16 throw on it, and counts above 32767 overflow. yearOfPublication is
            // parsed from its text form, and DBNull gives null. schoolYear uses Convert.ToInt32,
            // which accepts any numeric column type; only DBNull becomes null.
            var RefBookTransView = new RefBookTransViewBySchoolYear
            {
                Isbn = (string)dr["isbn"],
                Title = dr["title"] as string,
                Author = dr["author"] as string,
                BookCount = Convert.ToInt16(dr["BookCount"]),
                LastBorrowed = dr["LastBorrowed"] as DateTime?,
                FirstBorrowed = dr["FirstBorrowed"] as DateTime?,
                PublicationYear = (dr["yearOfPublication"] != DBNull.Value) ? (short?)Convert.ToInt16(dr["yearOfPublication"].ToString()) : null,
                FirstDateCreated = dr["dcrt"] as DateTime?,
                TransCount = Convert.ToInt16(dr["TransCount"]),
                TransRenewalCount = Convert.ToInt16(dr["TransRenewalCount"]),
                LibraryCode = dr["branchCode"] as string,
                LocnCode = dr["locnCode"] as string,
                ClassCode = dr["ClassCode"] as string,
                SubjectDescription = dr["subjectDesc"] as string,
                IsActive = (bool)dr["isActive"],


                SchoolYear = (dr["schoolYear"] != DBNull.Value) ? Convert.ToInt32(dr["schoolYear"]) : (int?)null,
            };

            return RefBookTransView;
        }
    }
}
