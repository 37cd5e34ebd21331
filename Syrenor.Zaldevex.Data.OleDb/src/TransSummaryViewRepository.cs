/*
 * Reads loan statistics from the Trans table over OleDb and returns one TransSummaryView for each
 * group of borrower, class, gender, library and year. This class supplies the SELECT and GROUP BY
 * text. Both query methods insert an optional WHERE clause between those two parts, bind the
 * filters as OleDb parameters, and map each row with TransferFromReader. Results are read fully
 * into a list before the method returns.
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
    public class TransSummaryViewRepository : BaseReadableRepository<TransSummaryView>, ITransSummaryViewRepository
    {
        public TransSummaryViewRepository(OleDbConnection connection)
            : base(connection)
        {
        }

        #region SQL

        /// <summary>
        /// Books and Lookup_Libraries are inner-joined, so a transaction with no matching CatSource
        /// or library code is dropped. The other tables are outer-joined, so a transaction with no
        /// current issue still counts, under a null PersonId. Class is inner-joined to Lookup_Years
        /// inside its outer join, so a class with no matching year yields null class and year
        /// columns. LateCount counts rows whose Date_Returned is neither null nor #0001/01/01#.
        /// </summary>
        public override string SelectSql { get { return @"
SELECT i.PersonId,
    p.Surname AS PupilSurname,
    p.FirstNames AS PupilFirstNames,
    c.ClsCode,
    c.Description AS ClsDescription,
    c.SortOrder AS ClsSortOrder,
    p.Gender,
    g.Description AS GenderDescription,
    g.SortOrder AS GenderSortOrder,
    t.LibraryCode,
    l.Description AS LibraryDescription,
    l.SortOrder AS LibrarySortOrder,
    COUNT(t.ItemNumber) AS BorrowedCount,
    SUM(CAST(t.Renewals AS int)) AS RenewalsCount,
    COUNT(NULLIF(t.Date_Returned,#0001/01/01#)) AS LateCount,
	SUM(CAST(t.IsDamaged AS int)) AS DamagedCount,
    SUM(CAST(t.IsLost AS int)) AS LostCount,
    Y.YearCode,
    Y.Description AS YearDescription,
    Y.SortOrder AS YearSortOrder
FROM (((((Trans t
    INNER JOIN Books b ON t.CatSource = b.CatSource)
    INNER JOIN Lookup_Libraries l ON l.Code = t.LibraryCode)
    LEFT OUTER JOIN Issues i ON t.CurrentIssueId = i.IssueId)
    LEFT OUTER JOIN People p ON i.PersonId = p.PersonId)
    LEFT OUTER JOIN (
        Class c 
        INNER JOIN Lookup_Years Y ON c.Year = Y.Year
    ) ON p.ClsCode = c.ClsCode)
    LEFT OUTER JOIN Lookup_Genders g ON p.Gender = g.Code
"
; } }
        /// <summary>
        /// This must list every non-aggregate column of SelectSql, or the query fails to run. The
        /// WHERE text has to come before it.
        /// </summary>
        public override string GroupBySql { get { return @"
GROUP BY i.PersonId,
    p.Surname,
    p.FirstNames,
    c.ClsCode,
    c.Description,
    c.SortOrder,
    p.Gender,
    g.Description,
    g.SortOrder,
    t.LibraryCode,
    l.Description,
    l.SortOrder,
    Y.YearCode,
    Y.Description,
    Y.SortOrder"
; } }
        /// <summary>
        /// Neither query method below appends this, so rows come back in whatever order the
        /// database produces.
        /// </summary>
        public override string OrderBySql { get { return string.Empty; } }
        
        #endregion

        #region Read

        /// <summary>
        /// With both dates null there is no WHERE clause, and every transaction is summarised.
        /// </summary>
        public IEnumerable<TransSummaryView> GetAllForDateRange(DateTime? fromDate, DateTime? toDate)
        {
            var retCollection = new List<TransSummaryView>();
            var whereCondition = new StringBuilder();

            #region build SQL query

            // " AND " is added only when text already exists, so any subset of filters forms valid
            // SQL.
            if (fromDate.HasValue)
            {
                if (whereCondition.Length > 0)
                    whereCondition.Append(" AND ");
                whereCondition.Append("t.Date_Out>=@PARAM_DateFrom");
            }

            // toDate is rewritten before it is bound, so a value of 10:30 on a day is sent as
            // 23:59:59 on that same day.
            if (toDate.HasValue)
            {
                if (whereCondition.Length > 0)
                    whereCondition.Append(" AND ");
                // extend to the end of the day to ensure the full end date is included
                toDate = new DateTime(toDate.Value.Year, toDate.Value.Month, toDate.Value.Day, 23, 59, 59);
                whereCondition.Append("t.Date_Out<=@PARAM_DateTo");
            }

            // The newline keeps WHERE off the last join line, and GroupBySql starts with its own
            // newline.
            var strSql = SelectSql +
                (whereCondition.Length > 0 ? Environment.NewLine + "WHERE " + whereCondition : string.Empty) +
                GroupBySql;

            #endregion

            using (var repo = this.CreateOleDbCommand(strSql))
            {
                // OleDb binds parameters by position, not by name. They must therefore be added in
                // the order their conditions were appended, and only when that condition exists.
                if (fromDate.HasValue)
                    repo.Parameters.AddWithValue("@PARAM_DateFrom", fromDate.GetDateTimeWithoutMilliseconds());
                if (toDate.HasValue)
                    repo.Parameters.AddWithValue("@PARAM_DateTo", toDate.GetDateTimeWithoutMilliseconds());

                var rdr = repo.ExecuteReader();

                while (rdr.Read())
                {
                    retCollection.Add(this.TransferFromReader(rdr));
                }

                rdr.Close();
            }

            return retCollection;
        }

        /// <summary>
        /// A null, empty or whitespace clsCode drops both the class condition and its parameter, so
        /// all classes are included.
        /// </summary>
        public IEnumerable<TransSummaryView> GetForClassAndDateRange(string clsCode, DateTime? fromDate, DateTime? toDate)
        {
            var retCollection = new List<TransSummaryView>();
            var whereCondition = new StringBuilder();

            #region build SQL query

            // The class condition is written first, so its parameter is also added first below.
            if (!string.IsNullOrWhiteSpace(clsCode))
            {
                if (whereCondition.Length > 0)
                    whereCondition.Append(" AND ");
                whereCondition.Append("p.ClsCode=@PARAM_ClassCode");
            }

            if (fromDate.HasValue)
            {
                if (whereCondition.Length > 0)
                    whereCondition.Append(" AND ");
                whereCondition.Append("t.Date_Out>=@PARAM_DateFrom");
            }

            if (toDate.HasValue)
            {
                if (whereCondition.Length > 0)
                    whereCondition.Append(" AND ");
                // extend to the end of the day to ensure the full end date is included
                toDate = new DateTime(toDate.Value.Year, toDate.Value.Month, toDate.Value.Day, 23, 59, 59);
                whereCondition.Append("t.Date_Out<=@PARAM_DateTo");
            }

            var strSql = SelectSql +
                (whereCondition.Length > 0 ? Environment.NewLine + "WHERE " + whereCondition : string.Empty) +
                GroupBySql;

            #endregion

            using (var repo = this.CreateOleDbCommand(strSql))
            {
                if (!string.IsNullOrWhiteSpace(clsCode))
                    repo.Parameters.AddWithValue("@PARAM_ClassCode", clsCode);
                if (fromDate.HasValue)
                    repo.Parameters.AddWithValue("@PARAM_DateFrom", fromDate.GetDateTimeWithoutMilliseconds());
                if (toDate.HasValue)
                    repo.Parameters.AddWithValue("@PARAM_DateTo", toDate.GetDateTimeWithoutMilliseconds());

                var rdr = repo.ExecuteReader();

                while (rdr.Read())
                {
                    retCollection.Add(this.TransferFromReader(rdr));
                }

                rdr.Close();
            }

            return retCollection;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Columns are read by their aliases in SelectSql. A DBNull PersonId becomes null, and any
        /// other value goes through Convert.ToInt64. The `as` casts give null for DBNull and for
        /// values of another type. The five counts are unboxed straight to int, so the provider
        /// must return Int32 for them.
        /// </summary>
        protected override TransSummaryView TransferFromReader(System.Data.IDataReader rdr)
        {
            return new TransSummaryView
            {
                PersonId = rdr["PersonId"] == DBNull.Value ? null : (long?)Convert.ToInt64(rdr["PersonId"]),
                PupilFirstNames = rdr["PupilFirstNames"] as string,
                PupilSurname = rdr["PupilSurname"] as string,
                ClsCode = rdr["ClsCode"] as string,
                ClsDescription = rdr["ClsDescription"] as string,
                ClsSortOrder = rdr["ClsSortOrder"] as Int16?,
                Gender = rdr["Gender"] as string,
                GenderDescription = rdr["GenderDescription"] as string,
                GenderSortOrder = rdr["GenderSortOrder"] as Int16?,
                LibraryCode = rdr["LibraryCode"] as string,
                LibraryDescription = rdr["LibraryDescription"] as string,
                LibrarySortOrder = rdr["LibrarySortOrder"] as Int16?,
                BorrowedCount = (int)rdr["BorrowedCount"],
                RenewalsCount = (int)rdr["RenewalsCount"],
                LateCount = (int)rdr["LateCount"],
                DamagedCount = (int)rdr["DamagedCount"],
                LostCount = (int)rdr["LostCount"],
                YearCode = rdr["YearCode"] as string,
                YearDescription = rdr["YearDescription"] as string,
                YearSortOrder = rdr["YearSortOrder"] as Int16?,
            };
        }

        #endregion
    }
}
