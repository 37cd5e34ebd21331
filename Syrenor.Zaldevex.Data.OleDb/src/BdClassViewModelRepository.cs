/*
 * Lists every row of Bd_ClassViewModel as a new BdClassViewModel built by FromReader, with no
 * write operations. The SELECT has no ORDER BY, so rows come back in whatever order the source
 * returns, and an empty source gives an empty list.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using Syrenor.Zaldevex.Data.OleDb.Base;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Data.OleDb
{

    public class BdClassViewModelRepository : BaseRepository, IBdClassViewModelRepository
    {
        public BdClassViewModelRepository(OleDbConnection connection) : base(connection)
        {
        }

        public IEnumerable<BdClassViewModel> GetAll()
        {
            var items = new List<BdClassViewModel>();

            const string cmdText = @"SELECT * FROM Bd_ClassViewModel";
            using (var cmd = CreateOleDbCommand(cmdText))
            {
                var rdr = cmd.ExecuteReader();

                while (rdr.Read())
                {
                    items.Add(FromReader(rdr));
                }

                rdr.Close();
            }

            return items;
        }

        /// <summary>
        /// The three counts go through Convert.ToInt16, which accepts any numeric column type. It
        /// throws on DBNull and on values above 32767, and it rounds fractions, so a Double of 2.5
        /// becomes 2.
        /// </summary>
        private BdClassViewModel FromReader(OleDbDataReader rdr)
        {
            var viewModel = new BdClassViewModel
            {
                ClsCode = (string)rdr["ClsCode"],
                Description = rdr["Description"] as string,
                SortOrder = rdr["SortOrder"] as short?,
                DeletedInd = (bool)rdr["DeletedInd"],
                BooksOut = Convert.ToInt16(rdr["BooksOut"]),
                BooksOverdue  = Convert.ToInt16(rdr["BooksOverdue"]),
                MaxDaysOverdue = Convert.ToInt16(rdr["MaxDaysOverdue"])
            };

            return viewModel;
        }
    }
}
