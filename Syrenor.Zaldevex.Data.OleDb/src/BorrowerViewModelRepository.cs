/*
 * Loads, for one class, the per-borrower loan summary rows of the BorrowerViewModel view into
 * BorrowerViewModel objects. The whole result is read into a list before it is returned.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using Syrenor.Zaldevex.Data.OleDb.Base;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Data.OleDb
{
    /// <summary>
    /// Reads the borrowers with their loans out and overdue from the BorrowerViewModel view.
    /// </summary>
    public class BorrowerViewModelRepository : BaseRepository, IBorrowerViewModelRepository
    {
        public BorrowerViewModelRepository(OleDbConnection connection) : base(connection)
        {
        }

        public IEnumerable<BorrowerViewModel> GetAllForClass(string clsCode)
        {
            var items = new List<BorrowerViewModel>();

            // There is no ORDER BY, so rows arrive in whatever order the view yields; an unknown
            // class gives an empty list.
            using (var cmd = CreateOleDbCommand("SELECT * FROM BorrowerViewModel WHERE ClsCode = ?"))
            {
                cmd.Parameters.AddWithValue("@ClsCode", clsCode);
                var rdr = cmd.ExecuteReader();
                while (rdr.Read())
                {
                    // Convert.ToInt16 throws on DBNull and on values outside the Int16 range, so
                    // BooksOut, BooksOverdue and MaxDaysOverdue must be present and small.
                    // Convert.ToBoolean turns any nonzero number into true.
                    items.Add(new BorrowerViewModel
                    {
                        PersonId = Convert.ToInt64(rdr["PersonId"]),
                        FirstNames = rdr["FirstNames"] as string,
                        Surname = rdr["Surname"] as string,
                        DeletedInd = (bool)rdr["DeletedInd"],
                        BooksOut = Convert.ToInt16(rdr["BooksOut"]),
                        BooksOverdue = Convert.ToInt16(rdr["BooksOverdue"]),
                        MaxDaysOverdue = Convert.ToInt16(rdr["MaxDaysOverdue"]),
                        HasPaid = Convert.ToBoolean(rdr["HasPaid"]),
                        ClsCode = rdr["ClsCode"] as string,
                        LastUsedDate = rdr["LastUsedDate"] as DateTime?
                    });
                }
                rdr.Close();
            }

            return items;
        }
    }
}
