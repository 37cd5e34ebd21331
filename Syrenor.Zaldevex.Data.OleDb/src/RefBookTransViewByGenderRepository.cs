/*
 * Reads per-title borrowing figures split by a gender column. The results can be narrowed by a
 * range on [bci].[dcrt], a branch code and a location code. GetForDateRangeAndLocation builds a
 * WHERE fragment and adds one positional parameter for each condition it keeps. It joins that
 * fragment to the select constant, runs the command and maps each row through PopulateModel into a
 * list. The text after the filter is only a semicolon, with no GROUP BY or ORDER BY, so row order
 * is whatever the select constant gives.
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
    public partial class RefBookTransViewByGenderRepository : BaseRepository, IRefBookTransViewByGenderRepository
    {
        /// <summary>
        /// Only hands the connection to the base class, which supplies CreateOleDbCommand for the
        /// query.
        /// </summary>
        public RefBookTransViewByGenderRepository(OleDbConnection connection)
            : base(connection)
        {

        }

        /// <summary>
        /// Every filter is optional. A null date, or a null, empty or whitespace-only code, drops
        /// that condition, and with no filters every row of the select comes back. Each condition
        /// uses a bare ? placeholder, which OLE DB binds by position, not by name.
        /// </summary>
        public IEnumerable<RefBookTransViewByGender> GetForDateRangeAndLocation(DateTime? fromDate, DateTime? toDate, string libraryCode, string locnCode)
        {
            StringBuilder whereCond = new StringBuilder();

            if (fromDate.HasValue)
            {
                // The AND goes only between conditions, so whichever filter is first gets none.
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
                // Moves the upper bound to the last second of its day so the whole end day is
                // included. A toDate of 09:30 becomes 23:59:59 of the same day and still matches
                // rows created that evening. fromDate keeps its time part as given.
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

            // The filter text is added straight after the select constant, which ends in WHERE, so
            // with no filters "1 = 1" stands in for it.
            String sql = SQL_SELECT_FOR_DATE_RANGE_AND_LOCATION +
                ((whereCond.Length == 0) ? "1 = 1" : whereCond.ToString())
                + ";";
            // The parameters must be added under the same tests and in the same order as the
            // conditions above: from, to, library, location. The names passed to AddWithValue play
            // no part in binding, so a change in order would bind a value to the wrong
            // placeholder.
            using (var cmd = CreateOleDbCommand(sql))
            {
                if (fromDate.HasValue)
                {
                    cmd.Parameters.AddWithValue("transDate1", fromDate.GetDateTimeWithoutMilliseconds());
                }
                if (toDate.HasValue)
                {
                    // This is the toDate already moved to 23:59:59 above, not the caller's
                    // original value.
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

                // Every row is read into the list before the method returns, so the caller never
                // holds an open reader. No matches gives an empty list, not null.
                OleDbDataReader dr = cmd.ExecuteReader();

                List<RefBookTransViewByGender> records = new List<RefBookTransViewByGender>();
                while (dr.Read())
                {
                    records.Add(PopulateModel(dr));
                }
                dr.Close();

                return records;
            }

        }

        /// <summary>
        /// Maps the current reader row and does not advance the reader.
        /// </summary>
        private RefBookTransViewByGender PopulateModel(OleDbDataReader dr)
        {
            // isbn, isActive and the three counts must be non-null: the direct casts and
            // Convert.ToInt16 throw on DBNull, and a count above 32767 overflows.
            // yearOfPublication goes through ToString so that both text and numeric columns parse,
            // and DBNull becomes null. Each "as" field turns DBNull into null.
            var refBookTransView = new RefBookTransViewByGender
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


                Gender = dr["gender"] as string
            };

            return refBookTransView;
        }
    }
}
