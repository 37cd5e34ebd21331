/*
 * Queries the v_is_overdue_books view and maps each row to an OverdueBooksView. The three queries
 * share one shape: a WHERE clause is built in a StringBuilder and appended to a fixed SELECT, and
 * its values are bound in placeholder order. The rows are then read one at a time through
 * ReaderToObject into a list, which is returned after the reader is closed.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Linq;
using System.Text;
using Syrenor.Zaldevex.Data.OleDb.Base;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Data.OleDb
{
    public class OverdueBooksViewRepository : BaseRepository, IOverdueBooksViewRepository
    {
        public OverdueBooksViewRepository(OleDbConnection connection) : base(connection)
        {
        }

        /// <summary>
        /// Returns books that are overdue by at least daysOverdueOrMore days, narrowed by each
        /// filter that is not null, empty or whitespace. A blank filter adds no clause and no
        /// parameter.
        /// </summary>
        public IEnumerable<OverdueBooksView> GetOverdueBooks(int daysOverdueOrMore, string name, string clsCode, string yearCode)
        {
            List<OverdueBooksView> list = new List<OverdueBooksView>();
            StringBuilder sqlOptionalCriteria = new StringBuilder(@"WHERE days_overdue >= ? ");
            if (!string.IsNullOrWhiteSpace(name))
            {
                // Compares against the first names and surname joined by a space, with a NULL part
                // read as empty. For example, first names Ann with a NULL surname are compared as
                // 'Ann '.
                sqlOptionalCriteria.Append(@"AND ((COALESCE([b_first_names], '') + ' ' + COALESCE([b_surname], '')) LIKE ?) ");
            }
            if (!string.IsNullOrWhiteSpace(clsCode))
            {
                sqlOptionalCriteria.Append(@"AND ([b_cls_code] = ?) ");
            }
            if (!string.IsNullOrWhiteSpace(yearCode))
            {
                sqlOptionalCriteria.Append(@"AND ([b_year_code] = ?) ");
            }
            // The clauses above and the parameters below are guarded by the same three tests in
            // the same order. This keeps each value aligned with its positional ? placeholder.
            using (var command = CreateOleDbCommand(@"SELECT * FROM v_is_overdue_books " + sqlOptionalCriteria))
            {
                command.Parameters.AddWithValue("days_overdue", daysOverdueOrMore);
                if (!string.IsNullOrWhiteSpace(name))
                {
                    // Wrapping the text in % turns the comparison into a contains match. Jo
                    // becomes %Jo%, which finds Jo Lee as well as Mary Jones.
                    command.Parameters.AddWithValue("first_names", "%" + name + "%");
                }
                if (!string.IsNullOrWhiteSpace(clsCode))
                {
                    command.Parameters.AddWithValue("cls_code", clsCode);
                }
                if (!string.IsNullOrWhiteSpace(yearCode))
                {
                    command.Parameters.AddWithValue("year_code", yearCode);
                }
                OleDbDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    list.Add(ReaderToObject(reader));
                }
                reader.Close();
            }
            return list;
        }

        /// <summary>
        /// Returns the same rows as the filtered overload called with all three filters blank.
        /// </summary>
        public IEnumerable<OverdueBooksView> GetOverdueBooks(int daysOverdueOrMore)
        {
            List<OverdueBooksView> list = new List<OverdueBooksView>();
            StringBuilder sqlOptionalCriteria = new StringBuilder(@"WHERE days_overdue >= ? ");
            using (var command = CreateOleDbCommand(@"SELECT * FROM v_is_overdue_books " + sqlOptionalCriteria))
            {
                command.Parameters.AddWithValue("days_overdue", daysOverdueOrMore);
                OleDbDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    list.Add(ReaderToObject(reader));
                }
                reader.Close();
            }
            return list;
        }

        /// <summary>
        /// Selects by borrower alone, with no days_overdue threshold, so every row the view holds
        /// for that person is returned.
        /// </summary>
        public IEnumerable<OverdueBooksView> GetOverdueBooksForPerson(long personId)
        {
            List<OverdueBooksView> list = new List<OverdueBooksView>();
            StringBuilder sqlOptionalCriteria = new StringBuilder(@"WHERE b_person_id = ? ");
            using (var command = CreateOleDbCommand(@"SELECT * FROM v_is_overdue_books " + sqlOptionalCriteria))
            {
                command.Parameters.AddWithValue("person_id", personId);
                OleDbDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    list.Add(ReaderToObject(reader));
                }
                reader.Close();
            }
            return list;
        }

        /// <summary>
        /// isbn, barcode, date_borrowed and due_date use direct casts and throw
        /// InvalidCastException on NULL. The columns read with as become null instead.
        /// </summary>
        private OverdueBooksView ReaderToObject(OleDbDataReader reader)
        {
            OverdueBooksView overdueBook = new OverdueBooksView();
            overdueBook.Isbn = (string)reader["isbn"];
            overdueBook.Title = reader["title"] as string;
            overdueBook.Author = reader["author"] as string;
            overdueBook.Barcode = (string)reader["barcode"];
            overdueBook.FirstNames = reader["b_first_names"] as string;
            overdueBook.Surname = reader["b_surname"] as string;
            overdueBook.ClsCode = reader["b_cls_code"] as string;
            overdueBook.YearCode = reader["b_year_code"] as string;
            overdueBook.DateBorrowed = (DateTime)reader["date_borrowed"];
            overdueBook.DueDate = (DateTime)reader["due_date"];
            // Convert.ToInt32 accepts whichever numeric type the view returns for days_overdue,
            // but it throws on a NULL value.
            overdueBook.DaysOverdue = Convert.ToInt32(reader["days_overdue"]);
            overdueBook.Price = reader["price"] as decimal?;
            overdueBook.LibraryCode = reader["library_code"] as string;
            overdueBook.LibrarySortOrder = reader["library_sort_order"] as short?;
            overdueBook.LocnCode = reader["locn_code"] as string;
            overdueBook.LocnSortOrder = reader["locn_sort_order"] as short?;
            overdueBook.ClassCode = reader["class_code"] as string;
            overdueBook.YearNo = reader["year_no"] as short?;
            // An Int32 b_person_id is kept. Any other column type, or NULL, leaves PersonId null.
            overdueBook.PersonId = reader["b_person_id"] as int?;
            return overdueBook;
        }

    }
}
