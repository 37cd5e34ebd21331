
/*
 * Holds one book search result with descriptive catalogue fields and copy counts;
 * BooksAvailableCount is computed from the two stored counts rather than stored.
 */
namespace Syrenor.Zaldevex.Model
{
    public class BookSearchViewModel
    {
        public BookSearchViewModel()
        {
        }

        public string Author { get; set; }

        public string Title { get; set; }

        public string SubjectDescription { get; set; }

        public string DeweyNo { get; set; }

        public string Isbn { get; set; }

        /// <summary>
        /// we're going to name this ActiveCount instead of CopyCount, just to avoid confusion.
        /// </summary>
        public short BooksActiveCount { get; set; }

        public short BooksOnLoanCount { get; set; }

        public short BooksAvailableCount
        {
            get
            {
                // Subtracts copies on loan from active copies, clamped at zero: 5 active and 2 on
                // loan gives 3, while 3 active and 5 on loan gives 0 rather than -2. The cast is
                // needed because arithmetic on short values yields int.
                var result = (short)(BooksOnLoanCount > BooksActiveCount ? 0 : BooksActiveCount - BooksOnLoanCount);

                return result;
            }
        }

        public string LevelNo { get; set; }

        public string LevelName { get; set; }

        public string LevelYearCode { get; set; }

        public string Illustrator { get; set; }

        public string SubjectDescription2 { get; set; }

        public string DeweyNumber2 { get; set; }

        public System.DateTime DateCreated { get; set; }

        public string AccelReaderRef { get; set; }
    }
}
