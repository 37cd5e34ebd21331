/*
 * Reads add-book rows from _AddBooksView, left-joined to catalogue on IsbnCode, and fills each
 * row's Tags string from catalogue tag views. SelectSql is the shared query. The base class's
 * GetAll and Get use it with a caller's where clause, and the other methods here append their own
 * WHERE or ORDER BY. Every path maps rows with TransferFromReader, which leaves Tags empty.
 * SetTags then joins the matching tag codes. GetAll and Get load every tag view, while the barcode
 * and ISBN lookups ask the tag repository for a narrower set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using Syrenor.Zaldevex.Data.OleDb.Base;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Interfaces.Utility;
using Syrenor.Zaldevex.Model;
using Syrenor.Lib.Common;

namespace Syrenor.Zaldevex.Data.OleDb
{
    public class AddBooksViewRepository : BaseReadableRepository<AddBooksView>, IAddBooksViewRepository
    {
        /// <summary>
        /// Supplies the CatalogueTagView rows that SetTags turns into each row's Tags string.
        /// </summary>
        private readonly ICatalogueTagViewRepository _catalogueTagViewRepository;

        public AddBooksViewRepository(OleDbConnection connection, ICatalogueTagViewRepository catalogueTagViewRepository)
            : base(connection)
        {
            _catalogueTagViewRepository = catalogueTagViewRepository;
        }

        /// <summary>
        /// The outer join keeps add-book rows that have no catalogue entry. For those rows the
        /// catalogue columns are DBNull and become null in TransferFromReader. The catalogue
        /// ClassCode and SubjDescription are aliased with a "2" suffix so they don't clash with the
        /// columns of the same name that av.* brings in.
        /// </summary>
        public override string SelectSql => @"select 
                    av.*, cat.FormatCode, cat.PublisherName, cat.PublicationYear, cat.Price, cat.LevelNo, cat.YearNoMinAllowed, cat.SeriesDesc, cat.ReferenceInd, cat.FictionInd, cat.ClassCode as ClassCode2, cat.SubjDescription as SubjDescription2
                from _AddBooksView av left outer join catalogue cat on av.IsbnCode = cat.IsbnCode";

        public override string GroupBySql => string.Empty;

        public override string OrderBySql => string.Empty;

        public override IEnumerable<AddBooksView> GetAll(string whereSql = "", params IDbDataParameter[] parameters)
        {
            // The list is materialised so that all rows can be tagged from a single load of tag
            // views, not one tag query per row.
            var allAddBookViews = base.GetAll(whereSql, parameters).ToList();

            var allCatalogueTagViews = _catalogueTagViewRepository.GetAll().ToList();

            foreach (var addBooksView in allAddBookViews)
            {
                SetTags(addBooksView, allCatalogueTagViews);
            }

            return allAddBookViews;
        }

        public override AddBooksView Get(string whereSql, params IDbDataParameter[] parameters)
        {
            // base.Get can return null when nothing matches; that case returns null with no tag
            // query.
            var addBooksView = base.Get(whereSql, parameters);
            if (addBooksView == null)
            {
                return null;
            }

            // Even for a single row, every tag view is loaded and then filtered in memory by
            // SetTags.
            var allCatalogueTagViews = _catalogueTagViewRepository.GetAll().ToList();
            SetTags(addBooksView, allCatalogueTagViews);

            return addBooksView;
        }

        public IEnumerable<AddBooksView> GetLastThirtyAddBooksView()
        {
            // There is no row limit in the SQL. The reader loop below stops after 30 rows, newest
            // DateCreated first. SetTags is not called here, so Tags stays empty on these rows.
            var sql = SelectSql + @" ORDER BY DateCreated DESC";
            var count = 0;
            var returnList = new List<AddBooksView>();

            using (var cmd = CreateOleDbCommand(sql))
            {
                var rdr = cmd.ExecuteReader();
                // Read runs before the count test, and count++ compares the old value. Counts 0 to
                // 29 pass, so at most 30 rows are added. On the 31st pass a row is read and then
                // dropped.
                while (rdr.Read() && count++ < 30)
                {
                    returnList.Add(TransferFromReader(rdr));
                }
                rdr.Close();
            }

            return returnList;
        }

        public AddBooksView GetUsingBarcode(string barcode)
        {
            AddBooksView addBooksView = null;
            // Only the first matching row is mapped. Any others are ignored.
            var sql = SelectSql + " WHERE av.Barcode = :Barcode";
            using (var cmd = CreateOleDbCommand(sql))
            {
                cmd.Parameters.AddWithValue("Barcode", barcode);
                var rdr = cmd.ExecuteReader();
                if (rdr.Read())
                {
                    addBooksView = TransferFromReader(rdr);
                }
                rdr.Close();
            }

            if (addBooksView != null)
            {
                // Tags are fetched only for this barcode, and only when a row was found.
                var allCatalogueTagViews = _catalogueTagViewRepository.GetAllTagsForBarcode(barcode);
                SetTags(addBooksView, allCatalogueTagViews);
            }

            return addBooksView;
        }

        public IEnumerable<AddBooksView> GetAllForIsbn(string isbn)
        {
            var addBooksViews = new List<AddBooksView>();

            var sql = SelectSql + " WHERE av.IsbnCode = :IsbnCode";
            using (var cmd = CreateOleDbCommand(sql))
            {
                cmd.Parameters.AddWithValue("IsbnCode", isbn);
                var rdr = cmd.ExecuteReader();
                while (rdr.Read())
                {
                    addBooksViews.Add(TransferFromReader(rdr));
                }
                rdr.Close();
            }

            // The tag query runs even when no rows matched the ISBN.
            var allCatalogueTagViews = _catalogueTagViewRepository.GetAllTagsForIsbn(isbn).ToList();
            foreach (var addBooksViewForIsbn in addBooksViews)
            {
                SetTags(addBooksViewForIsbn, allCatalogueTagViews);
            }

            return addBooksViews;
        }

        /// <summary>
        /// Keeps the tag views whose Isbn and Barcode both match the row, orders them by TagCode
        /// and joins their codes with Constants.CatalogueTagSeperator. For example, codes "B" and
        /// "A" give "A", then the separator, then "B". Tags is reset first, so a second call
        /// replaces the value instead of adding to it. A separator is written only once Tags holds
        /// non-blank text, so a blank first code adds no leading separator.
        /// </summary>
        private void SetTags(AddBooksView addBooksView, IEnumerable<CatalogueTagView> allCatalogueTagViews)
        {
            var catalogueTagViews = allCatalogueTagViews.Where(w => w.Isbn == addBooksView.Isbn &&
                                                                    w.Barcode == addBooksView.Barcode)
                .OrderBy(o => o.TagCode);
            addBooksView.Tags = string.Empty;
            foreach (var catalogueTagView in catalogueTagViews)
            {
                if (!string.IsNullOrWhiteSpace(addBooksView.Tags))
                {
                    addBooksView.Tags += Constants.CatalogueTagSeperator;
                }
                addBooksView.Tags += catalogueTagView.TagCode;
            }
        }

        /// <summary>
        /// IsbnCode and Barcode are cast directly, so a NULL in either throws. The nullable "as"
        /// casts give null both for DBNull and for a value of a different boxed type; for example,
        /// an int in YearNoMinAllowed yields null, not a short. PrintLabel and Tags are not read
        /// from the row and start empty.
        /// </summary>
        protected override AddBooksView TransferFromReader(IDataReader rdr)
        {
            var addBooksView = new AddBooksView
            {
                Isbn = (string)rdr["IsbnCode"],
                Title = rdr["Title"] as string,
                Author = rdr["Author"] as string,
                ClassCode = rdr["ClassCode"] as string,
                SubjDescription = rdr["SubjDescription"] as string,
                FormatCode = rdr["FormatCode"] as string,
                MediaCode = rdr["MediaCode"] as string,
                SchemeCode = rdr["SchemeCode"] as string,
                SchemeDesc = rdr["SchemeDesc"] as string,
                SeriesDesc = rdr["SeriesDesc"] as string,
                LevelNo = rdr["LevelNo"] as string,
                PublisherName = rdr["PublisherName"] as string,
                PublicationYear = rdr["PublicationYear"] as string,
                Price = rdr["Price"] as decimal?,
                YearNoMinAllowed = rdr["YearNoMinAllowed"] as short?,
                ReferenceInd = rdr["ReferenceInd"] as bool?,
                CreatedBy = rdr["CreatedBy"] as string,
                DateCreated = rdr["DateCreated"] as DateTime?,
                UpdatedBy = rdr["UpdatedBy"] as string,
                LastUpdated = rdr["LastUpdated"] as DateTime?,
                Barcode = (string)rdr["Barcode"],
                CatStsCode = rdr["CatStsCode"] as string,
                LibraryCode = rdr["LibraryCode"] as string,
                LocnCode = rdr["LocnCode"] as string,
                FictionInd = rdr["FictionInd"] as bool?,
                PrintLabel = string.Empty,
                Isbn10 = rdr["Isbn10"] as string,
                Tags = string.Empty,
                ClassCode2 = rdr["ClassCode2"] as string,
                SubjDescription2 = rdr["SubjDescription2"] as string,
                Illustrator = rdr["Illustrator"] as string,
                AccelReaderRef = rdr["AccelReaderRef"] as string
            };
            return addBooksView;
        }
    }
}
