using System.Data;
using System.Data.OleDb;
using Syrenor.Zaldevex.Data.OleDb.Base;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Data.OleDb
{
    /// <summary>
    /// Reads the quarantined copies with their book from the BookQuarantineViewModel view.
    /// </summary>
    public class BookQuarantineViewModelRepository : BaseReadableRepository<BookQuarantineViewModel>, IBookQuarantineViewModelRepository
    {
        public BookQuarantineViewModelRepository(OleDbConnection connection) : base(connection)
        {
        }

        public override string SelectSql => "SELECT * FROM BookQuarantineViewModel";

        public override string GroupBySql => string.Empty;

        public override string OrderBySql => string.Empty;

        protected override BookQuarantineViewModel TransferFromReader(IDataReader rdr)
        {
            // The book columns can be NULL in the view and read as null.
            var viewModel = new BookQuarantineViewModel
            {
                Isbn = rdr["Isbn"] as string,
                Title = rdr["Title"] as string,
                Author = rdr["Author"] as string
            };
            // Fills the BookQuarantine fields the view model inherits, so the view must carry
            // every column Fill reads under the table's names.
            BookQuarantineRepository.Fill(viewModel, rdr);
            return viewModel;
        }
    }
}
