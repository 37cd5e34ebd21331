/*
 * Reads per-title borrowing figures split by both gender and school year. It can be filtered by a
 * range on [bci].[dcrt], a branch code and a location code. GetForDateRangeAndLocation keeps a
 * condition and a positional parameter for each filter that is supplied. It appends an explicit
 * GROUP BY over the non-aggregate columns and sorts by title. Each row then goes through
 * PopulateModel into a list.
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
    public partial class RefBookTransViewBySchoolYearGenderRepository : BaseRepository, IRefBookTransViewBySchoolYearGenderRepository
    {
        /// <summary>
        /// Passes the connection to the base class, which CreateOleDbCommand draws on for each
        /// query.
        /// </summary>
        public RefBookTransViewBySchoolYearGenderRepository(OleDbConnection connection)
            : base(connection)
        {

        }

        /// <summary>
        /// A missing date, or a null or whitespace-only code, leaves its condition out; with
        /// nothing supplied the query covers all rows. The ? markers are bound by position, so the
        /// WHERE blocks and the parameter blocks below must test the same inputs in the same order.
        /// </summary>
        public IEnumerable<RefBookTransViewBySchoolYearGender> GetForDateRangeAndLocation(DateTime? fromDate, DateTime? toDate, string libraryCode, string locnCode)
        {
            StringBuilder whereCond = new StringBuilder();

            if (fromDate.HasValue)
            {
                // Joins conditions with AND but leaves none before the first one present.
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
                // Makes the end date inclusive by moving it to 23:59:59 of its own day. An end of
                // 14:00 would otherwise miss rows created later that day. The start date is not
                // changed.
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

            // With no filters, "1 = 1" keeps a valid condition after the select text. The GROUP BY
            // has to list every selected column that is not an aggregate, gender and SchoolYear
            // among them, so a column added to the select must be added here too.
            String sql = SQL_SELECT_FOR_DATE_RANGE_AND_LOCATION +
                ((whereCond.Length == 0) ? "1 = 1" : whereCond.ToString())
                + " GROUP BY [bci].[isbn], [bm].[title], [bm].[author], [bci].[branchCode], [bci].[locnCode], [bm].[cls], [sc].[subjectDesc], [bm].[yearOfPublication], [bci].[isActive], [std].[gender], [std].[SchoolYear]" +
                " ORDER BY [bm].[title];";
            // Parameters go in as from, to, library, location, matching the placeholder order
            // above. The AddWithValue names do not affect which ? each value fills.
            using (var cmd = CreateOleDbCommand(sql))
            {
                if (fromDate.HasValue)
                {
                    cmd.Parameters.AddWithValue("transDate1", fromDate.GetDateTimeWithoutMilliseconds());
                }
                if (toDate.HasValue)
                {
                    // Binds the end date as moved to the end of its day, not the value the caller
                    // passed.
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

                // Reads the whole result into a list before returning, so an empty result gives an
                // empty list and no reader stays open for the caller.
                OleDbDataReader dr = cmd.ExecuteReader();

                List<RefBookTransViewBySchoolYearGender> records = new List<RefBookTransViewBySchoolYearGender>();
                while (dr.Read())
                {
                    records.Add(PopulateModel(dr));
                }
                dr.Close();

                return records;
            }

        }

        /// <summary>
        /// Builds one record from the reader's current row without moving the reader.
        /// </summary>
        private RefBookTransViewBySchoolYearGender PopulateModel(OleDbDataReader dr)
        {
            // The isbn and isActive casts and the three Convert.ToInt16 counts throw on DBNull,
            // and the counts also throw above 32767. yearOfPublication is parsed from its text
            // form, and DBNull gives null. schoolYear through "as int?" is set only when the value
            // comes back as a 32-bit integer; DBNull or any other type gives null.
            var refBookTransView = new RefBookTransViewBySchoolYearGender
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


                Gender = dr["gender"] as string,
                SchoolYear = dr["schoolYear"] as int?,
            };

            return refBookTransView;
        }
    }
}
