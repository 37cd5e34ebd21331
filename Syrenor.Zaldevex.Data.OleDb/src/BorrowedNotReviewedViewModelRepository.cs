using System;
using System.Collections.Generic;
using System.Data.OleDb;
using Syrenor.Zaldevex.Data.OleDb.Base;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Data.OleDb
{
    /// <summary>
    /// Reads the loans of books their borrower has not reviewed from the
    /// BorrowedNotReviewedViewModel view.
    /// </summary>
    public class BorrowedNotReviewedViewModelRepository : BaseRepository, IBorrowedNotReviewedViewModelRepository
    {
        public BorrowedNotReviewedViewModelRepository(OleDbConnection connection) : base(connection)
        {
        }

        public IEnumerable<BorrowedNotReviewedViewModel> GetAll()
        {
            // This query has no ?, so GetList is given a null personId and adds no parameter. Both
            // readers list the newest loan first.
            return GetList("SELECT * FROM BorrowedNotReviewedViewModel ORDER BY DateBorrowed DESC", null);
        }

        public IEnumerable<BorrowedNotReviewedViewModel> GetAllForPerson(long personId)
        {
            return GetList("SELECT * FROM BorrowedNotReviewedViewModel WHERE PersonId = ? ORDER BY DateBorrowed DESC", personId);
        }

        private List<BorrowedNotReviewedViewModel> GetList(string sql, long? personId)
        {
            var list = new List<BorrowedNotReviewedViewModel>();
            using (var cmd = CreateOleDbCommand(sql))
            {
                // Only the per-person query has a ?, so a parameter is added only when personId
                // has a value.
                if (personId.HasValue)
                {
                    cmd.Parameters.AddWithValue("@PersonId", personId.Value);
                }
                var rdr = cmd.ExecuteReader();
                while (rdr.Read())
                {
                    // Isbn and DateBorrowed are cast directly and throw on NULL; PersonId and the
                    // other columns may be NULL.
                    list.Add(new BorrowedNotReviewedViewModel
                    {
                        Isbn = (string)rdr["Isbn"],
                        YearCode = rdr["YearCode"] as string,
                        ClsCode = rdr["ClsCode"] as string,
                        ClsDescription = rdr["ClsDescription"] as string,
                        PersonId = rdr["PersonId"] == DBNull.Value ? (long?)null : Convert.ToInt64(rdr["PersonId"]),
                        FirstNames = rdr["FirstNames"] as string,
                        Surname = rdr["Surname"] as string,
                        DateBorrowed = (DateTime)rdr["DateBorrowed"],
                        DateReturned = rdr["DateReturned"] as DateTime?,
                        DateLost = rdr["DateLost"] as DateTime?,
                        Title = rdr["Title"] as string,
                        Author = rdr["Author"] as string,
                        SubjDescription = rdr["SubjDescription"] as string
                    });
                }
                rdr.Close();
            }
            return list;
        }
    }
}
