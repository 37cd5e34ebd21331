/*
 * Serves loan queries over TransView. Each public method passes a one-line WHERE fragment and its
 * positional DbParameter values to the base class's GetAll or Get. The base class also receives
 * the SelectSql and OrderBySql overrides, and TransferFromReader turns each row into a TransView.
 * Open-loan queries reuse OpenSql, and the overdue ones compare DueDate with DateTime.Now taken at
 * the call. The two max-days methods run the overdue queries and reduce the results in memory with
 * LINQ.
 */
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
    /// Reads loans from the TransView view (t), joined to the copy they are of (bc, its barcode as
    /// cdtnum), so callers can filter on either alias.
    /// </summary>
    public class TransViewRepository : BaseReadableRepository<TransView>, ITransViewRepository
    {
        /// <summary>
        /// A loan is open while it has neither a return date nor a lost date.
        /// </summary>
        private const string OpenSql = "t.DateReturned IS NULL AND t.DateLost IS NULL";

        public TransViewRepository(OleDbConnection connection) : base(connection)
        {
        }

        /// <summary>
        /// The LEFT JOIN keeps loans whose barcode has no catalogue row. Only t.* is selected, so
        /// bc.cdtnum serves for filtering alone.
        /// </summary>
        public override string SelectSql =>
            "SELECT t.* FROM TransView t LEFT JOIN (SELECT barcode AS cdtnum FROM catalogue) bc ON bc.cdtnum = t.Barcode";

        public override string GroupBySql => string.Empty;

        public override string OrderBySql => "ORDER BY t.DateBorrowed DESC";

        /// <summary>
        /// The ? in a fragment are positional, so the DbParameter values must come in the same
        /// order as their ? appear.
        /// </summary>
        public IEnumerable<TransView> GetForClass(string clsCode) => GetAll("t.ClsCode = ?", new DbParameter("ClsCode", clsCode));

        public IEnumerable<TransView> GetForPerson(long personId) => GetAll("t.PersonId = ?", new DbParameter("PersonId", personId));

        /// <summary>
        /// A null bound leaves that end of the range open.
        /// </summary>
        public IEnumerable<TransView> GetForDates(DateTime? fromDateTime, DateTime? toDateTime) =>
            GetAll("t.DateBorrowed >= ? AND t.DateBorrowed <= ?",
                new DbParameter("FromDate", fromDateTime ?? DateTime.MinValue), new DbParameter("ToDate", toDateTime ?? DateTime.MaxValue));

        /// <summary>
        /// DateTime.Now is read once per call. A loan due exactly then counts here and not in
        /// GetBooksOverdue, whose &lt; test splits the open loans with no overlap.
        /// </summary>
        public IEnumerable<TransView> GetBooksOutButNotOverdue() =>
            GetAll(OpenSql + " AND t.DueDate >= ?", new DbParameter("Now", DateTime.Now));

        public IEnumerable<TransView> GetBooksOverdue() => GetAll(OpenSql + " AND t.DueDate < ?", new DbParameter("Now", DateTime.Now));

        public IEnumerable<TransView> GetBooksOverdueForClass(string clsCode) =>
            GetAll(OpenSql + " AND t.DueDate < ? AND t.ClsCode = ?", new DbParameter("Now", DateTime.Now), new DbParameter("ClsCode", clsCode));

        public IEnumerable<TransView> GetBooksOverdueForBorrower(long personId) =>
            GetAll(OpenSql + " AND t.DueDate < ? AND t.PersonId = ?", new DbParameter("Now", DateTime.Now), new DbParameter("PersonId", personId));

        /// <summary>
        /// 0 when nothing is overdue.
        /// </summary>
        public int GetMaxDaysOverdueForClass(string clsCode) => GetBooksOverdueForClass(clsCode).Select(t => t.DaysOverdue ?? 0).DefaultIfEmpty(0).Max();

        /// <summary>
        /// Applies the same reduction as the class version, over one borrower's overdue loans.
        /// </summary>
        public int GetMaxDaysOverdueForBorrower(long personId) => GetBooksOverdueForBorrower(personId).Select(t => t.DaysOverdue ?? 0).DefaultIfEmpty(0).Max();

        /// <summary>
        /// The loans returned after their due date.
        /// </summary>
        public IEnumerable<TransView> GetLateBooks() => GetAll("t.DateReturned > t.DueDate");

        public IEnumerable<TransView> GetLostBooks() => GetAll("t.DateLost IS NOT NULL");

        /// <summary>
        /// Both the library and the class must match.
        /// </summary>
        public IEnumerable<TransView> GetLostBooks(string libraryCode, string clsCode) =>
            GetAll("t.DateLost IS NOT NULL AND t.LibraryCode = ? AND t.ClsCode = ?", new DbParameter("LibraryCode", libraryCode), new DbParameter("ClsCode", clsCode));

        public IEnumerable<TransView> GetAllByDeweyNoAndGender(string classCode, string gender) =>
            GetAll("t.ClassCode = ? AND t.Gender = ?", new DbParameter("ClassCode", classCode), new DbParameter("Gender", gender));

        /// <summary>
        /// The category is the start of the Dewey number, e.g. "823" takes in "823.91".
        /// </summary>
        public IEnumerable<TransView> GetAllByDeweyCategory(string deweyCategory) =>
            GetAll("t.ClassCode LIKE ?", new DbParameter("DeweyCategory", deweyCategory + "%"));

        /// <summary>
        /// Returns every open loan, whether due or overdue.
        /// </summary>
        public IEnumerable<TransView> GetAllOutstanding() => GetAll(OpenSql);

        public IEnumerable<TransView> GetLostForPerson(long personId) =>
            GetAll("t.DateLost IS NOT NULL AND t.PersonId = ?", new DbParameter("PersonId", personId));

        public IEnumerable<TransView> GetLostForClass(string clsCode) =>
            GetAll("t.DateLost IS NOT NULL AND t.ClsCode = ?", new DbParameter("ClsCode", clsCode));

        public TransView Get(long trnId) => Get("t.TrnId = ?", new DbParameter("TrnId", trnId));

        /// <summary>
        /// TrnId, Barcode and the loan's dates must hold values; the copy, book, class, library and
        /// location columns are null when those rows are missing.
        /// </summary>
        protected override TransView TransferFromReader(IDataReader rdr)
        {
            // Damaged is cast directly too, so it must also hold a value. SearchInd falls back to
            // false when NULL, and the as short? casts for YearNo and the sort orders match only
            // boxed Int16 values.
            return new TransView
            {
                TrnId = Convert.ToInt64(rdr["TrnId"]),
                Barcode = (string)rdr["Barcode"],
                PersonId = rdr["PersonId"] == DBNull.Value ? (long?)null : Convert.ToInt64(rdr["PersonId"]),
                FirstNames = rdr["FirstNames"] as string,
                Surname = rdr["Surname"] as string,
                DateBorrowed = (DateTime)rdr["DateBorrowed"],
                DueDate = (DateTime)rdr["DueDate"],
                DateReturned = rdr["DateReturned"] as DateTime?,
                DateCreated = rdr["DateCreated"] as DateTime?,
                CreatedBy = rdr["CreatedBy"] as string,
                LastUpdated = rdr["LastUpdated"] as DateTime?,
                UpdatedBy = rdr["UpdatedBy"] as string,
                Isbn = rdr["Isbn"] as string,
                Title = rdr["Title"] as string,
                Author = rdr["Author"] as string,
                SubjectDescription = rdr["SubjectDescription"] as string,
                ClassCode = rdr["ClassCode"] as string,
                Gender = rdr["Gender"] as string,
                ClsCode = rdr["ClsCode"] as string,
                ClsDescription = rdr["ClsDescription"] as string,
                YearCode = rdr["YearCode"] as string,
                YearNo = rdr["YearNo"] as short?,
                DateLost = rdr["DateLost"] as DateTime?,
                SearchInd = rdr["SearchInd"] as bool? ?? false,
                LibraryCode = rdr["LibraryCode"] as string,
                LibraryDescription = rdr["LibraryDescription"] as string,
                LocnCode = rdr["LocnCode"] as string,
                LocnDescription = rdr["LocnDescription"] as string,
                Price = rdr["Price"] as decimal?,
                LibrarySortOrder = rdr["LibrarySortOrder"] as short?,
                ClsSortOrder = rdr["ClsSortOrder"] as short?,
                LocnSortOrder = rdr["LocnSortOrder"] as short?,
                Damaged = (bool)rdr["Damaged"],
                DamageRecordedBy = rdr["DamageRecordedBy"] as string,
                DamageDateEntered = rdr["DamageDateEntered"] as DateTime?,
                DamagedRepairable = rdr["DamagedRepairable"] as bool?,
                ReturnedBy = rdr["ReturnedBy"] as string,
                LossRecordedBy = rdr["LossRecordedBy"] as string
            };
        }
    }
}
