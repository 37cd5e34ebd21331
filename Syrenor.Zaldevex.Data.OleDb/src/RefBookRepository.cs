/*
 * Reads and writes RefBook rows over an OLE DB connection and answers lookup questions about them.
 * Most methods build a command through the inherited CreateOleDbCommand, bind values to ?
 * placeholders in statement order and dispose the command before returning. Inserts and updates
 * turn blank strings, and zero years and prices, into database NULL. Rows read back go through
 * TransferFromReader, which GetLastAdded calls directly. The other queries test whether any book
 * references a code, subject, series, publisher or level, count or delete publishers and series
 * that no book names, and generate the next ISBN in a reserved range.
 */
using Syrenor.Zaldevex.Data.OleDb.Base;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;
using System;
using System.Data;
using System.Data.OleDb;
using Syrenor.Lib.Common.Extensions;

namespace Syrenor.Zaldevex.Data.OleDb
{
    /// <summary>
    /// Adds book-specific SQL commands to the inherited read support and supplies the select text
    /// and row mapping it needs; the connection is passed straight to the base class.
    /// </summary>
    public class RefBookRepository : BaseReadableRepository<RefBook>, IRefBookRepository
    {

        #region Constructor

        public RefBookRepository(OleDbConnection connection) : base(connection)
        {

        }

        #endregion

        #region Properties

        /// <summary>
        /// GetLastAdded appends its own WHERE and ORDER BY to this text, so it has to stay a bare
        /// SELECT with no trailing clauses.
        /// </summary>
        public override string SelectSql
        {
            get
            {
                return @"SELECT * FROM RefBook";
            }
        }

        public override string GroupBySql
        {
            get
            {
                return string.Empty;
            }
        }

        public override string OrderBySql
        {
            get
            {
                return string.Empty;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// ExecuteScalar yields the first column of the first row, or null when no row matches;
        /// casting null to string and comparing it with "Y" gives false, so the result is true only
        /// when a RefBook row has exactly this Isbn.
        /// </summary>
        public bool BookExists(string isbn)
        {
            bool results;
            string sql = "SELECT 'Y' FROM RefBook WHERE Isbn = ?";
            using (MyOleDbCommand cmd = CreateOleDbCommand(sql))
            {
                cmd.Parameters.AddWithValue("Isbn", isbn);
                results = ((string)cmd.ExecuteScalar() == "Y");
            }
            return results;
        }

        public void InsertBook(RefBook book)
        {
            // OLE DB binds ? placeholders by position, so the AddWithValue calls below must stay
            // in the same order as this column list; the names passed to AddWithValue are not used
            // for matching.
            string sql = "INSERT INTO RefBook (Isbn, Title, Author, Illustrator, SchemeCode, MediaCode, FormatCode, PublicationYear, Price, LevelNumber, Notes, DateCreated, CreatedBy, Isbn10, PublisherName, [SubjectDescription], ClassCode, SeriesDescription, YearNoMinAllowed, [SubjectDescription2], [ClassCode2], AccelReaderRef) VALUES (?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?)";
            using (MyOleDbCommand cmd = CreateOleDbCommand(sql))
            {
                // Isbn, Title and CreatedBy are bound without the blank check used for the
                // optional fields, and each string goes through Truncate with its column's limit
                // (13 here, 250 for Title).
                cmd.Parameters.AddWithValue("Isbn", book.Isbn.Truncate(13));
                cmd.Parameters.AddWithValue("Title", book.Title.Truncate(250));
                // Each optional text field follows one rule: null, empty or whitespace-only
                // becomes DBNull, otherwise the value is truncated to its limit; the (object) cast
                // gives both branches of the conditional a common type.
                cmd.Parameters.AddWithValue("Author", string.IsNullOrWhiteSpace(book.Author) ? (object)DBNull.Value : book.Author.Truncate(150));
                cmd.Parameters.AddWithValue("Illustrator", string.IsNullOrWhiteSpace(book.Illustrator) ? (object)DBNull.Value : book.Illustrator.Truncate(150));
                cmd.Parameters.AddWithValue("SchemeCode", string.IsNullOrWhiteSpace(book.SchemeCode) ? (object)DBNull.Value : book.SchemeCode.Truncate(15));
                cmd.Parameters.AddWithValue("MediaCode", string.IsNullOrWhiteSpace(book.MediaCode) ? (object)DBNull.Value : book.MediaCode.Truncate(15));
                cmd.Parameters.AddWithValue("FormatCode", string.IsNullOrWhiteSpace(book.FormatCode) ? (object)DBNull.Value : book.FormatCode.Truncate(15));
                // A year or price of 0 is stored as NULL just like a missing one, so after a round
                // trip through TransferFromReader a zero comes back as null.
                cmd.Parameters.AddWithValue("PublicationYear", book.PublicationYear == null || book.PublicationYear == 0 ? (object)DBNull.Value : book.PublicationYear);
                cmd.Parameters.AddWithValue("Price", book.Price == null || book.Price == 0 ? (object)DBNull.Value : book.Price);
                // LevelNumber and Notes get the blank check but are passed at full length, without
                // Truncate.
                cmd.Parameters.AddWithValue("LevelNumber", string.IsNullOrWhiteSpace(book.LevelNumber) ? (object)DBNull.Value : book.LevelNumber);
                cmd.Parameters.AddWithValue("Notes", string.IsNullOrWhiteSpace(book.Notes) ? (object)DBNull.Value : book.Notes);
                cmd.Parameters.AddWithValue("DateCreated", book.DateCreated.GetDateTimeWithoutMilliseconds());
                cmd.Parameters.AddWithValue("CreatedBy", book.CreatedBy.Truncate(30));
                cmd.Parameters.AddWithValue("Isbn10", string.IsNullOrWhiteSpace(book.Isbn10) ? (object)DBNull.Value : book.Isbn10.Truncate(10));
                cmd.Parameters.AddWithValue("PublisherName", string.IsNullOrWhiteSpace(book.PublisherName) ? (object)DBNull.Value : book.PublisherName.Truncate(50));
                cmd.Parameters.AddWithValue("SubjectDescription", string.IsNullOrWhiteSpace(book.SubjectDescription) ? (object)DBNull.Value : book.SubjectDescription.Truncate(50));
                cmd.Parameters.AddWithValue("ClassCode", string.IsNullOrWhiteSpace(book.ClassCode) ? (object)DBNull.Value : book.ClassCode.Truncate(15));
                cmd.Parameters.AddWithValue("SeriesDescription", string.IsNullOrWhiteSpace(book.SeriesDescription) ? (object)DBNull.Value : book.SeriesDescription.Truncate(50));
                // Unlike PublicationYear and Price, YearNoMinAllowed stores 0 as a value; only
                // null becomes DBNull.
                cmd.Parameters.AddWithValue("YearNoMinAllowed", book.YearNoMinAllowed == null ? (object)DBNull.Value : book.YearNoMinAllowed);
                cmd.Parameters.AddWithValue("SubjectDescription2", string.IsNullOrWhiteSpace(book.SubjectDescription2) ? (object)DBNull.Value : book.SubjectDescription2.Truncate(50));
                cmd.Parameters.AddWithValue("ClassCode2", string.IsNullOrWhiteSpace(book.ClassCode2) ? (object)DBNull.Value : book.ClassCode2.Truncate(15));
                cmd.Parameters.AddWithValue("AccelReaderRef", string.IsNullOrWhiteSpace(book.AccelReaderRef) ? (object)DBNull.Value : book.AccelReaderRef.Truncate(30));
                cmd.ExecuteNonQueryErrorIfNoRows();// errors if no rows inserted...             
            }
        }

        public void UpdateBook(RefBook book)
        {
            // Isbn is the key and is not in the SET list, and neither are Isbn10, DateCreated and
            // CreatedBy, so an update leaves those columns as they were inserted.
            string sql = "UPDATE RefBook SET Title = ?, Author = ?, Illustrator = ?,  SchemeCode = ?, MediaCode = ?, FormatCode = ?, PublicationYear = ?, Price = ?, LevelNumber = ?, Notes = ?, UpdatedBy = ?, LastUpdated = ?, [PublisherName] = ?, [SubjectDescription] = ?,  [ClassCode] = ?, [SeriesDescription] = ?, [YearNoMinAllowed] = ?, [SubjectDescription2] = ?, [ClassCode2] = ?, [AccelReaderRef] = ? WHERE Isbn = ?";
            using (MyOleDbCommand cmd = CreateOleDbCommand(sql))
            {
                cmd.Parameters.AddWithValue("Title", book.Title.Truncate(250));
                cmd.Parameters.AddWithValue("Author", string.IsNullOrWhiteSpace(book.Author) ? (object)DBNull.Value : book.Author.Truncate(150));
                cmd.Parameters.AddWithValue("Illustrator", string.IsNullOrWhiteSpace(book.Illustrator) ? (object)DBNull.Value : book.Illustrator.Truncate(150));
                cmd.Parameters.AddWithValue("SchemeCode", string.IsNullOrWhiteSpace(book.SchemeCode) ? (object)DBNull.Value : book.SchemeCode.Truncate(15));
                cmd.Parameters.AddWithValue("MediaCode", string.IsNullOrWhiteSpace(book.MediaCode) ? (object)DBNull.Value : book.MediaCode.Truncate(15));
                cmd.Parameters.AddWithValue("FormatCode", string.IsNullOrWhiteSpace(book.FormatCode) ? (object)DBNull.Value : book.FormatCode.Truncate(15));
                cmd.Parameters.AddWithValue("PublicationYear", book.PublicationYear == null || book.PublicationYear == 0 ? (object)DBNull.Value : book.PublicationYear);
                cmd.Parameters.AddWithValue("Price", book.Price == null || book.Price == 0 ? (object)DBNull.Value : book.Price);
                cmd.Parameters.AddWithValue("LevelNumber", string.IsNullOrWhiteSpace(book.LevelNumber) ? (object)DBNull.Value : book.LevelNumber);
                cmd.Parameters.AddWithValue("Notes", string.IsNullOrWhiteSpace(book.Notes) ? (object)DBNull.Value : book.Notes);
                cmd.Parameters.AddWithValue("UpdatedBy", book.UpdatedBy.Truncate(30));
                cmd.Parameters.AddWithValue("LastUpdated", book.LastUpdated.GetDateTimeWithoutMilliseconds());
                cmd.Parameters.AddWithValue("PublisherName", string.IsNullOrWhiteSpace(book.PublisherName) ? (object)DBNull.Value : book.PublisherName.Truncate(50));
                cmd.Parameters.AddWithValue("SubjectDescription", string.IsNullOrWhiteSpace(book.SubjectDescription) ? (object)DBNull.Value : book.SubjectDescription.Truncate(50));
                cmd.Parameters.AddWithValue("ClassCode", string.IsNullOrWhiteSpace(book.ClassCode) ? (object)DBNull.Value : book.ClassCode.Truncate(15));
                cmd.Parameters.AddWithValue("SeriesDescription", string.IsNullOrWhiteSpace(book.SeriesDescription) ? (object)DBNull.Value : book.SeriesDescription.Truncate(50));
                cmd.Parameters.AddWithValue("YearNoMinAllowed", book.YearNoMinAllowed == null ? (object)DBNull.Value : book.YearNoMinAllowed);
                cmd.Parameters.AddWithValue("SubjectDescription2", string.IsNullOrWhiteSpace(book.SubjectDescription2) ? (object)DBNull.Value : book.SubjectDescription2.Truncate(50));
                cmd.Parameters.AddWithValue("ClassCode2", string.IsNullOrWhiteSpace(book.ClassCode2) ? (object)DBNull.Value : book.ClassCode2.Truncate(15));
                cmd.Parameters.AddWithValue("AccelReaderRef", string.IsNullOrWhiteSpace(book.AccelReaderRef) ? (object)DBNull.Value : book.AccelReaderRef.Truncate(30));
                // Added last to fill the WHERE Isbn = ? placeholder; unlike in InsertBook, this
                // value does not go through Truncate.
                cmd.Parameters.AddWithValue("refIsbn", book.Isbn);
                cmd.ExecuteNonQueryErrorIfNoRows();// errors if no rows updated...    
            }
        }

        public int UnusedPublisherCount()
        {
            int results;
            // The LEFT JOIN keeps every publisher and gives NULL RefBook columns where no book's
            // PublisherName equals the publisher's Name, so the IS NULL filter counts the
            // unreferenced ones. Example: publishers A, B and C with books naming only A give 2.
            string sql = "SELECT Count(*) FROM RefPublisher LEFT JOIN RefBook ON RefPublisher.Name = RefBook.PublisherName WHERE RefBook.PublisherName IS NULL;";
            using (MyOleDbCommand cmd = CreateOleDbCommand(sql))
            {
                results = (int)cmd.ExecuteScalar();
            }
            return results;
        }

        public int UnusedSeriesCount()
        {
            int results;
            // Same anti-join as UnusedPublisherCount, matching RefSeries.Description against
            // RefBook.SeriesDescription.
            string sql = "SELECT Count(*) FROM RefSeries LEFT JOIN RefBook ON RefSeries.Description = RefBook.SeriesDescription WHERE RefBook.SeriesDescription IS NULL;";
            using (MyOleDbCommand cmd = CreateOleDbCommand(sql))
            {
                results = (int)cmd.ExecuteScalar();
            }
            return results;
        }

        public int UnusedPublisherRemove()
        {
            int results;
            // Selects the same unreferenced publishers that UnusedPublisherCount counts, through
            // the same join inside an IN subquery. ExecuteNonQuery returns the number of deleted
            // rows, and 0 is a normal result here.
            string sql = "DELETE FROM RefPublisher WHERE Name IN (SELECT RefPublisher.Name FROM RefPublisher LEFT JOIN RefBook ON RefPublisher.Name = RefBook.PublisherName WHERE RefBook.PublisherName IS NULL)";
            using (MyOleDbCommand cmd = CreateOleDbCommand(sql))
            {
                results = cmd.ExecuteNonQuery();
            }
            return results;
        }

        public int UnusedSeriesRemove()
        {
            int results;
            // Series counterpart of UnusedPublisherRemove; if no book changes in between, the
            // number returned equals what UnusedSeriesCount reported just before.
            string sql = "DELETE FROM RefSeries WHERE Description IN (SELECT RefSeries.Description FROM RefSeries LEFT JOIN RefBook ON RefSeries.Description = RefBook.SeriesDescription WHERE RefBook.SeriesDescription IS NULL)";
            using (MyOleDbCommand cmd = CreateOleDbCommand(sql))
            {
                results = cmd.ExecuteNonQuery();
            }
            return results;
        }

        /// <summary>
        /// Reads the stored book by ISBN and compares it field by field with the given one; true
        /// means the stored row differs.
        /// </summary>
        public bool HasChanges(RefBook refBook)
        {
            var storedBook = Get("Isbn = ?", new IDbDataParameter[] { new DbParameter("Isbn", refBook.Isbn) });
            return !refBook.ObjectsAreEqual(storedBook);
        }

        public RefBook GetLastAdded(string userName)
        {
            RefBook result = null;
            // Puts the newest row created by userName first and keeps one; when two of that user's
            // rows share the same DateCreated, the query does not fix which one is returned.
            string sql = SelectSql + " WHERE CreatedBy = ? ORDER BY DateCreated DESC LIMIT 1";
            using (MyOleDbCommand cmd = CreateOleDbCommand(sql))
            {
                cmd.Parameters.AddWithValue("CreatedBy", userName);
                OleDbDataReader rdr = cmd.ExecuteReader();
                // Only the first row is read, and with no matching row the method returns null
                // instead of throwing.
                bool rowExists = rdr.Read();
                if (rowExists)
                {
                    result = TransferFromReader(rdr);
                }
                rdr.Close();
            }
            return result;
        }

        /// <summary>
        /// Builds 13-character ISBNs from the prefix "200" and a zero-padded 10-digit counter.
        /// While every Isbn with this prefix has that fixed width, the string Max is also the
        /// numerically largest. Example: a stored maximum of 2000000000041 gives suffix 0000000041,
        /// then 41 + 1 = 42 and the result 2000000000042.
        /// </summary>
        public string IsbnAutoGen()
        {
            string results;
            string max;
            const string set = "200";
            const int numberLength = 10;
            string sql = "SELECT Max(Isbn) FROM RefBook WHERE Isbn LIKE '" + set + "%';";
            using (MyOleDbCommand cmd = CreateOleDbCommand(sql))
            {
                object result = cmd.ExecuteScalar();
                // Max returns DBNull when no Isbn starts with the prefix, and numbering then
                // starts at 1. The counter is what follows the prefix.
                int number = (result == DBNull.Value) ? 0 : Convert.ToInt32(((string)result).Substring(set.Length));
                // Convert.ToInt32 on the line above throws FormatException for a suffix that is
                // not all digits, and OverflowException for one above 2147483647, which a 10-digit
                // suffix can exceed.
                number = number + 1;
                max = number.ToString();
            }
            // PadLeft fills the counter to 10 digits, so counter 1 gives 2000000000001; a counter
            // longer than 10 digits is not cut.
            results = string.Format("{0}{1}", set, max.PadLeft(numberLength, '0'));
            return results;
        }

        /// <summary>
        /// True only when one book carries both codes on the same row; books that match just one of
        /// them do not count.
        /// </summary>
        public bool MediaAndFormatCodesUsed(string mediaCode, string formatCode)
        {
            bool results;
            string sql = "SELECT 'Y' FROM RefBook WHERE MediaCode = ? AND FormatCode = ?;";
            using (MyOleDbCommand cmd = CreateOleDbCommand(sql))
            {
                cmd.Parameters.AddWithValue("MediaCode", mediaCode);
                cmd.Parameters.AddWithValue("FormatCode", formatCode);
                results = ((string)cmd.ExecuteScalar() == "Y");
            }
            return results;
        }

        /// <summary>
        /// Same existence pattern as BookExists, testing whether any book uses this media code.
        /// </summary>
        public bool MediaCodesUsed(string mediaCode)
        {
            bool results;
            string sql = "SELECT 'Y' FROM RefBook WHERE MediaCode = ?;";
            using (MyOleDbCommand cmd = CreateOleDbCommand(sql))
            {
                cmd.Parameters.AddWithValue("MediaCode", mediaCode);
                results = ((string)cmd.ExecuteScalar() == "Y");
            }
            return results;
        }

        /// <summary>
        /// Same existence pattern as BookExists, applied to SchemeCode.
        /// </summary>
        public bool SchemeCodesUsed(string schemeCode)
        {
            bool results;
            string sql = "SELECT 'Y' FROM RefBook WHERE SchemeCode = ?;";
            using (MyOleDbCommand cmd = CreateOleDbCommand(sql))
            {
                cmd.Parameters.AddWithValue("SchemeCode", schemeCode);
                results = ((string)cmd.ExecuteScalar() == "Y");
            }
            return results;
        }

        /// <summary>
        /// ClassCode and SubjectDescription must match on the same row; the ClassCode2 and
        /// SubjectDescription2 columns are not checked.
        /// </summary>
        public bool SubjectUsed(string classCode, string subjectDescription)
        {
            bool results;
            string sql = "SELECT 'Y' FROM RefBook WHERE ClassCode = ? AND SubjectDescription = ?;";
            using (MyOleDbCommand cmd = CreateOleDbCommand(sql))
            {
                cmd.Parameters.AddWithValue("ClassCode", classCode);
                cmd.Parameters.AddWithValue("SubjectDescription", subjectDescription);
                results = ((string)cmd.ExecuteScalar() == "Y");
            }
            return results;
        }

        /// <summary>
        /// True when any book names this series, with the same pattern as BookExists.
        /// </summary>
        public bool SeriesUsed(string description)
        {
            bool results;
            string sql = "SELECT 'Y' FROM RefBook WHERE SeriesDescription = ?;";
            using (MyOleDbCommand cmd = CreateOleDbCommand(sql))
            {
                cmd.Parameters.AddWithValue("SeriesDescription", description);
                results = ((string)cmd.ExecuteScalar() == "Y");
            }
            return results;
        }

        /// <summary>
        /// True when any book names this publisher; UnusedPublisherCount gives the complementary
        /// set-wide view.
        /// </summary>
        public bool PublisherUsed(string name)
        {
            bool results;
            string sql = "SELECT 'Y' FROM RefBook WHERE PublisherName = ?;";
            using (MyOleDbCommand cmd = CreateOleDbCommand(sql))
            {
                cmd.Parameters.AddWithValue("PublisherName", name);
                results = ((string)cmd.ExecuteScalar() == "Y");
            }
            return results;
        }

        public bool ReadingLevelUsed(string levelNo)
        {
            bool results;
            string sql = "SELECT 'Y' FROM RefBook WHERE LevelNumber = ?;";
            using (MyOleDbCommand cmd = CreateOleDbCommand(sql))
            {
                // The name "@levelNo" differs from the column name, but binding is by position, so
                // it still fills the single ?.
                cmd.Parameters.AddWithValue("@levelNo", levelNo);
                results = ((string)cmd.ExecuteScalar() == "Y");
            }
            return results;
        }

        public void DeleteBook(string isbn)
        {
            string sql = "DELETE FROM RefBook WHERE Isbn = ?;";
            using (MyOleDbCommand cmd = CreateOleDbCommand(sql))
            {
                cmd.Parameters.AddWithValue("@Isbn", isbn);
                // Uses ExecuteNonQueryErrorIfNoRows, as InsertBook and UpdateBook do, instead of
                // the plain ExecuteNonQuery of the Unused...Remove methods, so an Isbn with no row
                // goes down that method's no-row path.
                cmd.ExecuteNonQueryErrorIfNoRows();// errors if no row deleted...
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Isbn and Title use direct casts, so a NULL in either throws InvalidCastException on
        /// DBNull. Every other column uses as, which turns DBNull into null. The as short? and as
        /// decimal? forms also give null when the stored value is boxed as a different type.
        /// </summary>
        protected override RefBook TransferFromReader(IDataReader rdr)
        {
            RefBook obj = new RefBook
            {
                Isbn = (string)rdr["Isbn"],
                Title = (string)rdr["Title"],
                Author = rdr["Author"] as string,
                Illustrator = rdr["Illustrator"] as string,
                SchemeCode = rdr["SchemeCode"] as string,
                MediaCode = rdr["MediaCode"] as string,
                FormatCode = rdr["FormatCode"] as string,
                PublicationYear = rdr["PublicationYear"] as short?,
                Price = rdr["Price"] as decimal?,
                LevelNumber = rdr["LevelNumber"] as string,
                Notes = rdr["Notes"] as string,
                DateCreated = rdr["DateCreated"] as DateTime?,
                CreatedBy = rdr["CreatedBy"] as string,
                LastUpdated = rdr["LastUpdated"] as DateTime?,
                UpdatedBy = rdr["UpdatedBy"] as string,
                Isbn10 = rdr["Isbn10"] as string,
                SubjectDescription = rdr["SubjectDescription"] as string,
                ClassCode = rdr["ClassCode"] as string,
                SeriesDescription = rdr["SeriesDescription"] as string,
                PublisherName = rdr["PublisherName"] as string,
                YearNoMinAllowed = rdr["YearNoMinAllowed"] as short?,
                SubjectDescription2 = rdr["SubjectDescription2"] as string,
                ClassCode2 = rdr["ClassCode2"] as string,
                AccelReaderRef = rdr["AccelReaderRef"] as string
            };
            return obj;
        }
        #endregion
    }
}
