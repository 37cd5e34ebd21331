/*
 * Summarises borrowing for each person name and gender, using only transactions that have both an
 * issue and a person. Each row gives the first and last Date_Out and two summed counts. The class
 * supplies the SELECT, GROUP BY and ORDER BY text to BaseReadableRepository, and
 * TransferFromReader maps each row.
 */
using Syrenor.Zaldevex.Data.OleDb.Base;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;
using System.Data.OleDb;

namespace Syrenor.Zaldevex.Data.OleDb
{
    public class TransViewPersonRepository : BaseReadableRepository<TransViewPerson>, ITransViewPersonRepository
    {
        public TransViewPersonRepository(OleDbConnection connection)
            : base(connection)
        {
        }

        #region SQL

        public override string SelectSql
        {
            get
            {
                return
                @"
SELECT p.Surname,
    p.FirstNames,
    p.Gender,
    MIN(t.Date_Out) AS FirstBorrowedDate,
    MAX(t.Date_Out) AS LastBorrowedDate,
    SUM(NULLIF(1, t.Date_Returned)) AS BooksBorrowed,
    SUM(NULLIF(1, t.Date_Returned | t.DateLost)) AS BooksOutstanding
FROM ((Trans t
    INNER JOIN Issues i ON t.CurrentIssueId = i.IssueId)
    INNER JOIN People p ON i.PersonId = p.PersonId)
    LEFT OUTER JOIN Class c ON p.ClsCode = c.ClsCode
"
                ;
            }
        }

        /// <summary>
        /// Grouping is by name and gender, not PersonId, so two people who share all three values
        /// are merged into one row.
        /// </summary>
        public override string GroupBySql { get { return
                @"
GROUP BY p.Surname,
    p.FirstNames,
    p.Gender"
                ; } }

        public override string OrderBySql { get { return  @"
ORDER BY p.Surname,
    p.FirstNames"
            ; } }
        #endregion

        #region Helpers

        /// <summary>
        /// Dates read as DateTime? become null for DBNull. The two counts are unboxed straight to
        /// int, so they must come back as Int32 values.
        /// </summary>
        protected override TransViewPerson TransferFromReader(System.Data.IDataReader rdr)
        {
            return new TransViewPerson
            {
                Surname = rdr["Surname"] as string,
                FirstNames = rdr["FirstNames"] as string,
                Gender = rdr["Gender"] as string,
                FirstBorrowedDate = rdr["FirstBorrowedDate"] as System.DateTime?,
                LastBorrowedDate = rdr["LastBorrowedDate"] as System.DateTime?,
                BooksBorrowed = (int)rdr["BooksBorrowed"],
                BooksOutstanding = (int)rdr["BooksOutstanding"],
            };
        }

        #endregion
    }
}
