/*
 * Reads tag records for book copies from two sources: tags held against an isbn
 * (catalogue_isbn_tag) and tags held against one barcode (catalogue_tag). Each is joined to
 * catalogue rows and to the tag table for its description and level flag. Every public query
 * follows the same path: create a command, bind its positional parameters in the order of the
 * question marks, read each row through the private TransferFromReader, close the reader and
 * return the filled list. All queries project the seven columns that TransferFromReader reads by
 * name. No state is kept between calls, so each call runs a fresh query.
 */
using System.Collections.Generic;
using System.Data.OleDb;
using Syrenor.Zaldevex.Data.OleDb.Base;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;
using Syrenor.Lib.Common.Extensions;

namespace Syrenor.Zaldevex.Data.OleDb
{
    /// <summary>
    /// Read-only views of tags joined to copies and tag descriptions, covering both isbn-level and
    /// copy-level tags.
    /// </summary>
    public class CatalogueTagViewRepository : BaseRepository, ICatalogueTagViewRepository
    {
        public CatalogueTagViewRepository(OleDbConnection connection)
            : base(connection)
        {
        }

        #region Query

        /// <summary>
        /// Lists only isbn-level tags, one row per copy of the isbn, since the tag is joined to
        /// every catalogue row with that isbn.
        /// </summary>
        public IEnumerable<CatalogueTagView> GetAllTagsForIsbn(string isbn)
        {
            var list = new List<CatalogueTagView>();
            // The inner join to catalogue means an isbn tag on an isbn with no copies returns
            // nothing. The join to tag drops any tag code with no tag row. For example, one isbn
            // tag on an isbn with three copies gives three rows that differ only in barcode.
            const string sql = @"
                select a.isbn,
                       b.barcode,
                       a.tag_code,
                       c.tag_desc,
                       c.isbn_level_ind,
                       a.date_created,
                       a.created_by
                from catalogue_isbn_tag a
                join catalogue b
                     on a.isbn = b.isbn
                join tag c
                     on c.tag_code = a.tag_code
                where a.isbn = ?";

            using (var cmd = CreateOleDbCommand(sql))
            {
                cmd.Parameters.AddWithValue("nIsbn", isbn);
                // All rows are copied into the list before returning, so callers get a finished
                // list rather than an open reader.
                var rdr = cmd.ExecuteReader();
                while (rdr.Read())
                {
                    list.Add(TransferFromReader(rdr));
                }

                rdr.Close();
            }

            // When nothing matches, the list is empty, not null.
            return list;
        }

        /// <summary>
        /// Combines isbn-level and copy-level tags for one copy; union drops exact duplicate rows,
        /// and isbn-level tags sort first.
        /// </summary>
        public IEnumerable<CatalogueTagView> GetAllTagRecordsForIsbnAndBarcode(string isbn, string barcode)
        {
            var list = new List<CatalogueTagView>();
            // Union compares all seven columns, so an isbn tag and a barcode tag with the same
            // code on the same copy merge only when date_created and created_by also match. For
            // example, code X set on the isbn with one creation date and again on the barcode with
            // another gives two rows. The where clause filters the combined rows.
            const string sql = @"
                select x.*
                from (
                    select a.isbn,
                           b.barcode,
                           a.tag_code,
                           c.tag_desc,
                           c.isbn_level_ind,
                           a.date_created,
                           a.created_by
                    from catalogue_isbn_tag a
                    join catalogue b
                         on a.isbn = b.isbn
                    join tag c
                         on c.tag_code = a.tag_code

                    union

                    select b.isbn,
                           b.barcode,
                           a.tag_code,
                           c.tag_desc,
                           c.isbn_level_ind,
                           a.date_created,
                           a.created_by
                    from catalogue_tag a
                    join catalogue b
                         on a.barcode = b.barcode
                    join tag c
                         on c.tag_code = a.tag_code
                ) x
                where x.isbn = ?
                  and x.barcode = ?
                order by x.isbn_level_ind desc";

            using (var cmd = CreateOleDbCommand(sql))
            {
                // The isbn is bound first and the barcode second, matching the two question marks
                // in the outer where clause.
                cmd.Parameters.AddWithValue("nIsbn", isbn);
                cmd.Parameters.AddWithValue("nBarcodeKey", barcode);
                var rdr = cmd.ExecuteReader();
                while (rdr.Read())
                {
                    list.Add(TransferFromReader(rdr));
                }

                rdr.Close();
            }

            return list;
        }

        /// <summary>
        /// Every tag on every copy from both sources, isbn-level first.
        /// </summary>
        public IEnumerable<CatalogueTagView> GetAll()
        {
            var list = new List<CatalogueTagView>();
            // The order by applies to the whole union. It sorts by the tag table's own
            // isbn_level_ind, not by which source table a row came from. Rows with the same flag
            // come back in no defined order.
            const string sql = @"
                select a.isbn,
                       b.barcode,
                       a.tag_code,
                       c.tag_desc,
                       c.isbn_level_ind,
                       a.date_created,
                       a.created_by
                from catalogue_isbn_tag a
                join catalogue b
                     on a.isbn = b.isbn
                join tag c
                     on c.tag_code = a.tag_code

                union

                select b.isbn,
                       b.barcode,
                       a.tag_code,
                       c.tag_desc,
                       c.isbn_level_ind,
                       a.date_created,
                       a.created_by
                from catalogue_tag a
                join catalogue b
                     on a.barcode = b.barcode
                join tag c
                     on c.tag_code = a.tag_code
                order by c.isbn_level_ind desc";

            using (var cmd = CreateOleDbCommand(sql))
            {
                // This query has no placeholders, so no parameters are bound and every tag row on
                // every copy is read.
                var rdr = cmd.ExecuteReader();
                while (rdr.Read())
                {
                    list.Add(TransferFromReader(rdr));
                }

                rdr.Close();
            }

            return list;
        }

        /// <summary>
        /// Same as GetAll but limited to copies with the given status; the status column is added
        /// to both branches so the outer filter can use it.
        /// </summary>
        public IEnumerable<CatalogueTagView> GetAllOfStatus(string catStsCode)
        {
            var list = new List<CatalogueTagView>();
            // Both branches take cat_sts_code from the same catalogue row for a given barcode.
            // Adding the column therefore does not change which rows union merges; it only makes
            // the status available to the outer filter.
            const string sql = @"
                select x.*
                from (
                    select a.isbn,
                           b.barcode,
                           a.tag_code,
                           c.tag_desc,
                           c.isbn_level_ind,
                           a.date_created,
                           a.created_by,
                           b.cat_sts_code
                    from catalogue_isbn_tag a
                    join catalogue b
                         on a.isbn = b.isbn
                    join tag c
                         on c.tag_code = a.tag_code

                    union

                    select b.isbn,
                           b.barcode,
                           a.tag_code,
                           c.tag_desc,
                           c.isbn_level_ind,
                           a.date_created,
                           a.created_by,
                           b.cat_sts_code
                    from catalogue_tag a
                    join catalogue b
                         on a.barcode = b.barcode
                    join tag c
                         on c.tag_code = a.tag_code
                ) x
                where x.cat_sts_code = ?
                order by x.isbn_level_ind desc";

            using (var cmd = CreateOleDbCommand(sql))
            {
                // The only parameter fills the single placeholder in the outer where clause. A
                // code that no copy uses gives an empty list.
                cmd.Parameters.AddWithValue("nCatStsCode", catStsCode);
                var rdr = cmd.ExecuteReader();
                while (rdr.Read())
                {
                    list.Add(TransferFromReader(rdr));
                }

                rdr.Close();
            }

            return list;
        }

        /// <summary>
        /// Lists only copy-level tags for the barcode; isbn-level tags are not included.
        /// </summary>
        public IEnumerable<CatalogueTagView> GetAllTagsForBarcode(string barcode)
        {
            var list = new List<CatalogueTagView>();
            // Filtering on a.barcode together with the inner join to catalogue means tag rows for
            // a barcode with no catalogue row are not returned.
            const string sql = @"
                select b.isbn,
                       b.barcode,
                       a.tag_code,
                       c.tag_desc,
                       c.isbn_level_ind,
                       a.date_created,
                       a.created_by
                from catalogue_tag a
                join catalogue b
                     on a.barcode = b.barcode
                join tag c
                     on c.tag_code = a.tag_code
                where a.barcode = ?";

            using (var cmd = CreateOleDbCommand(sql))
            {
                // This query has only the one barcode placeholder.
                cmd.Parameters.AddWithValue("nBarcodeKey", barcode);
                var rdr = cmd.ExecuteReader();
                while (rdr.Read())
                {
                    list.Add(TransferFromReader(rdr));
                }

                rdr.Close();
            }

            return list;
        }

        /// <summary>
        /// isbn_level_ind is read with Convert.ToBoolean so a numeric or boolean flag both work;
        /// isbn, tag code, date and creator must be non-null or the cast throws.
        /// </summary>
        private CatalogueTagView TransferFromReader(OleDbDataReader rdr)
        {
            // Barcode and TagDescription use as-casts, so a database null becomes a null property.
            // A null isbn_level_ind is not handled the same way: Convert.ToBoolean on DBNull
            // throws.
            var catalogueTagView = new CatalogueTagView
            {
                Isbn = (string)rdr["isbn"],
                Barcode = rdr["barcode"] as string,
                TagCode = (string)rdr["tag_code"],
                TagDescription = rdr["tag_desc"] as string,
                IsbnLevelInd = System.Convert.ToBoolean(rdr["isbn_level_ind"]),
                DateCreated = (System.DateTime)rdr["date_created"],
                CreatedBy = (string)rdr["created_by"]
            };
            return catalogueTagView;
        }
        #endregion
    }
}
