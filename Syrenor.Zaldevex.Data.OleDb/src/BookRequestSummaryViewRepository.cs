using System;
using System.Data;
using System.Data.OleDb;
using Syrenor.Zaldevex.Data.OleDb.Base;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Data.OleDb
{
    /// <summary>
    /// Reads the requests counted per book from the BookRequestSummaryView view.
    /// </summary>
    public class BookRequestSummaryViewRepository : BaseReadableRepository<BookRequestSummaryView>, IBookRequestSummaryViewRepository
    {
        public BookRequestSummaryViewRepository(OleDbConnection connection) : base(connection)
        {
        }

        public override string SelectSql => "SELECT * FROM BookRequestSummaryView";

        public override string GroupBySql => string.Empty;

        /// <summary>
        /// Earliest request first, so the books waited on longest come first.
        /// </summary>
        public override string OrderBySql => "ORDER BY EarliestDateRequested";

        protected override BookRequestSummaryView TransferFromReader(IDataReader rdr)
        {
            // EarliestDateRequested is cast directly and throws on NULL; Convert.ToInt32 accepts
            // whichever integer type the count comes back as.
            return new BookRequestSummaryView
            {
                BookTitle = rdr["BookTitle"] as string,
                Isbn = rdr["Isbn"] as string,
                EarliestDateRequested = (DateTime)rdr["EarliestDateRequested"],
                RequestCount = Convert.ToInt32(rdr["RequestCount"])
            };
        }
    }
}
