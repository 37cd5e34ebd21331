/*
 * Counts unreturned loans for a per-class report and a per-borrower report over OleDb. Both
 * queries append the filter text from GetWhereCondition after the Returned test, then bind the
 * same optional date and class parameters. Each row is mapped with a private reader helper.
 * GetWhereCondition takes toDate by ref and moves it to the end of that day, so each query must
 * build its SQL before binding its parameters.
 */
using Syrenor.Zaldevex.Data.OleDb.Base;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;
using System;
using System.Collections.Generic;
using System.Data.OleDb;

namespace Syrenor.Zaldevex.Data.OleDb
{
    public class TransTotalsRepository : BaseRepository, ITransTotalsRepository
    {
        public TransTotalsRepository(OleDbConnection connection)
            : base(connection)
        {
        }

        #region Reads

        /// <summary>
        /// Returns one row per Class, ordered by SortOrder. Each row carries a TotalCount from a
        /// subquery over unreturned Trans rows joined to People, filtered by the dates and class
        /// code.
        /// </summary>
        public IEnumerable<ClassTotals> GetActiveClassTotalReadFor(DateTime? fromDate, DateTime? toDate, string clsCode)
        {
            var retCollection = new List<ClassTotals>();

            // GetWhereCondition runs while this string is built, which updates toDate before it is
            // bound below.
            var strSql = @"
SELECT C.ClsCode,
       C.Description,
       (SELECT COUNT(*)
          FROM (Trans T
                INNER JOIN People P
                   ON T.CurrentIssue = P.PersonId)
         WHERE T.Returned = false " + this.GetWhereCondition(fromDate, ref toDate, clsCode) + @") AS TotalCount
  FROM Class C
ORDER BY C.SortOrder";

            using (var repo = this.CreateOleDbCommand(strSql))
            {
                // Parameters are added in the order GetWhereCondition writes the conditions (from,
                // to, class), because OleDb binds by position.
                if (fromDate.HasValue)
                    repo.Parameters.AddWithValue("@PARAM_DateFrom", fromDate);
                if (toDate.HasValue)
                    repo.Parameters.AddWithValue("@PARAM_DateTo", toDate);
                if (!string.IsNullOrWhiteSpace(clsCode))
                    repo.Parameters.AddWithValue("@PARAM_ClassCode", clsCode);

                var rdr = repo.ExecuteReader();

                while (rdr.Read())
                {
                    retCollection.Add(this.ClassTotalsFromReader(rdr));
                }

                rdr.Close();
            }

            return retCollection;
        }

        /// <summary>
        /// Groups unreturned loans by person. The inner join drops loans whose CurrentIssue matches
        /// no PersonId, and a class code filter keeps only people in that class.
        /// </summary>
        public IEnumerable<BorrowerTotals> GetActiveBorrowerTotalReadFor(DateTime? fromDate, DateTime? toDate, string clsCode)
        {
            var retCollection = new List<BorrowerTotals>();

            // Description comes from a scalar subquery on Class, so a person whose ClsCode has no
            // Class row still appears, with a null Description.
            var strSql = @"
SELECT P.PersonId,
       P.FirstNames,
       P.Surname,
       P.ClsCode,
       (SELECT Description
          FROM Class C
         WHERE C.ClsCode = P.ClsCode)
           AS Description,
       COUNT(T.CurrentIssue) AS TotalCount
  FROM Trans T INNER JOIN People P ON T.CurrentIssue = P.PersonId
 WHERE T.Returned = false " + this.GetWhereCondition(fromDate, ref toDate, clsCode) + @"
GROUP BY P.PersonId,
         P.Surname,
         P.FirstNames,
         P.ClsCode";

            using (var repo = this.CreateOleDbCommand(strSql))
            {
                if (fromDate.HasValue)
                    repo.Parameters.AddWithValue("@PARAM_DateFrom", fromDate);
                if (toDate.HasValue)
                    repo.Parameters.AddWithValue("@PARAM_DateTo", toDate);
                if (!string.IsNullOrWhiteSpace(clsCode))
                    repo.Parameters.AddWithValue("@PARAM_ClassCode", clsCode);

                var rdr = repo.ExecuteReader();

                while (rdr.Read())
                {
                    retCollection.Add(this.BorrowerTotalsFromReader(rdr));
                }

                rdr.Close();
            }

            return retCollection;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// ClsCode is cast directly and so must not be null, while Description may be null.
        /// TotalCount must come back as Int32.
        /// </summary>
        private ClassTotals ClassTotalsFromReader(OleDbDataReader rdr)
        {
            return new ClassTotals
            {
                ClsCode = (string)rdr["ClsCode"],
                Description = (rdr["Description"] as string),
                TotalCount = (int)rdr["TotalCount"],
            };
        }

        /// <summary>
        /// ClsCode is read as string, so a borrower with a null class code gets a null ClsCode.
        /// </summary>
        private BorrowerTotals BorrowerTotalsFromReader(OleDbDataReader rdr)
        {
            // PersonId comes from the inner-joined People row, so it is converted without a null
            // check.
            return new BorrowerTotals
            {
                PersonId = Convert.ToInt64(rdr["PersonId"]),
                FirstNames = (rdr["FirstNames"] as string),
                Surname = (rdr["Surname"] as string),
                ClsCode = (rdr["ClsCode"] as string),
                Description = (rdr["Description"] as string),
                TotalCount = (int)rdr["TotalCount"],
            };
        }

        private string GetWhereCondition(DateTime? fromDate, ref DateTime? toDate, string clsCode)
        {
            var retSql = string.Empty;

            if (fromDate.HasValue)
            {
                if (!string.IsNullOrWhiteSpace(retSql))
                    retSql += " AND ";
                retSql += "T.Date_Out>=@PARAM_DateFrom";
            }

            if (toDate.HasValue)
            {
                if (!string.IsNullOrWhiteSpace(retSql))
                    retSql += " AND ";
                // extend to the end of the day to ensure the full end date is included
                toDate = new DateTime(toDate.Value.Year, toDate.Value.Month, toDate.Value.Day, 23, 59, 59);
                retSql += "T.Date_Out<=@PARAM_DateTo";
            }

            if (!string.IsNullOrWhiteSpace(clsCode))
            {
                if (!string.IsNullOrWhiteSpace(retSql))
                    retSql += " AND ";
                retSql += "P.ClsCode=@PARAM_ClassCode";
            }

            return retSql.Length > 0 ? " AND " + retSql : retSql;
        }

        #endregion
    }
}
