using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using Syrenor.Zaldevex.Data.OleDb.Base;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Data.OleDb
{
    /// <summary>
    /// Reads the books with their copy counts from the BookSearchViewModel view.
    /// </summary>
    public class BookSearchViewModelRepository : BaseReadableRepository<BookSearchViewModel>, IBookSearchViewModelRepository
    {
        public BookSearchViewModelRepository(OleDbConnection connection) : base(connection)
        {
        }

        public override string SelectSql => "SELECT * FROM BookSearchViewModel";

        public override string GroupBySql => string.Empty;

        /// <summary>
        /// GetLatestBooks re-sorts by DateCreated in memory after reading every row, so this order
        /// only holds for the other readers.
        /// </summary>
        public override string OrderBySql => "ORDER BY Title";

        /// <summary>
        /// The books one of whose keywords is the keyword.
        /// </summary>
        public IEnumerable<BookSearchViewModel> GetAllForKeyword(string keyword) =>
            GetAll("Isbn IN (SELECT Isbn FROM refKeyword WHERE Keyword = ?)", new DbParameter("Keyword", keyword));

        public BookSearchViewModel GetSearchResultForIsbn(string isbn) => Get("Isbn = ?", new DbParameter("Isbn", isbn));

        /// <summary>
        /// The thirty books added last, newest first.
        /// </summary>
        public IEnumerable<BookSearchViewModel> GetLatestBooks() => GetAll().OrderByDescending(b => b.DateCreated).Take(30).ToList();

        protected override BookSearchViewModel TransferFromReader(IDataReader rdr)
        {
            // Isbn is cast directly and throws on NULL. The counts go through Convert.ToInt16,
            // which throws OverflowException above 32,767. A NULL DateCreated becomes
            // DateTime.MinValue, so such books sort last in GetLatestBooks.
            return new BookSearchViewModel
            {
                Author = rdr["Author"] as string,
                Title = rdr["Title"] as string,
                SubjectDescription = rdr["SubjectDescription"] as string,
                DeweyNo = rdr["DeweyNo"] as string,
                Isbn = (string)rdr["Isbn"],
                BooksActiveCount = Convert.ToInt16(rdr["BooksActiveCount"]),
                BooksOnLoanCount = Convert.ToInt16(rdr["BooksOnLoanCount"]),
                LevelNo = rdr["LevelNo"] as string,
                LevelName = rdr["LevelName"] as string,
                LevelYearCode = rdr["LevelYearCode"] as string,
                Illustrator = rdr["Illustrator"] as string,
                SubjectDescription2 = rdr["SubjectDescription2"] as string,
                DeweyNumber2 = rdr["DeweyNumber2"] as string,
                DateCreated = rdr["DateCreated"] as DateTime? ?? DateTime.MinValue,
                AccelReaderRef = rdr["AccelReaderRef"] as string
            };
        }
    }
}
