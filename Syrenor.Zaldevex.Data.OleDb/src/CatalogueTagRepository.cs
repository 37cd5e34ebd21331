/*
 * Adds, removes and checks catalogue_tag rows, each pairing a copy's barcode with a tag code. It
 * derives from BaseRepository rather than the readable base, so it has no select text and no row
 * mapping; reads are only EXISTS tests returned as 'T' or 'F'. AnyTagExists widens the single-copy
 * check in Exists to every copy of an isbn by joining to catalogue.
 */
using System.Data.OleDb;
using Syrenor.Zaldevex.Data.OleDb.Base;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;
using Syrenor.Lib.Common.Extensions;

namespace Syrenor.Zaldevex.Data.OleDb
{
    public class CatalogueTagRepository : BaseRepository, ICatalogueTagRepository
    {
        public CatalogueTagRepository(OleDbConnection connection) : base(connection)
        {
        }

        #region Commands

        /// <summary>
        /// Barcode and tag code are bound as given, and only CreatedBy goes through Truncate, with
        /// the same limit of 30 used for catalogue.created_by.
        /// </summary>
        public void Add(CatalogueTag catalogueTag)
        {
            const string sql = @"insert into catalogue_tag
                                (
                                    barcode,
                                    tag_code,
                                    date_created,
                                    created_by
                                )
                                VALUES (?, ?, ?, ?)";

            using (var cmd = CreateOleDbCommand(sql))
            {
                cmd.Parameters.AddWithValue("nBarcode", catalogueTag.Barcode);
                cmd.Parameters.AddWithValue("nTagCode", catalogueTag.Tag);
                cmd.Parameters.AddWithValue("nDateCreated", catalogueTag.DateCreated.GetDateTimeWithoutMilliseconds());
                cmd.Parameters.AddWithValue("nCreatedBy", catalogueTag.CreatedBy.Truncate(30));
                cmd.ExecuteNonQueryErrorIfNoRows();
            }
        }

        /// <summary>
        /// Matches on both barcode and tag code, so only that one pairing is removed. It uses plain
        /// ExecuteNonQuery, so a pairing that does not exist leaves the table unchanged and the
        /// call returns normally.
        /// </summary>
        public void Delete(CatalogueTag catalogueTag)
        {
            const string sql = @"delete from catalogue_tag where barcode = ? and tag_code = ?";

            using (var cmd = CreateOleDbCommand(sql))
            {
                cmd.Parameters.AddWithValue("nBarcodeKey", catalogueTag.Barcode);
                cmd.Parameters.AddWithValue("nTagCode", catalogueTag.Tag);
                cmd.ExecuteNonQuery();
            }
        }

        public bool Exists(string barcode, string tag)
        {
            const string sql = @"select case when
                                    exists(select * from catalogue_tag x where x.barcode = ? and x.tag_code = ?)
                                    then 'T' else 'F' end";

            using (var cmd = CreateOleDbCommand(sql))
            {
                cmd.Parameters.AddWithValue("nBarcode", barcode);
                cmd.Parameters.AddWithValue("nTagCode", tag);
                // as string turns a non-string scalar into null, which compares unequal to "T" and
                // gives false instead of throwing.
                return (cmd.ExecuteScalar() as string) == "T";
            }
        }

        /// <summary>
        /// Copies with status code '5' are excluded by the join condition. For example, if the tag
        /// is set only on such copies of the isbn, the result is false.
        /// </summary>
        public bool AnyTagExists(string isbn, string tag)
        {
            const string sql = @"select case when
                                    exists (select * from catalogue_tag x
                                            join catalogue y
                                            on x.barcode = y.barcode
                                            where y.isbn = ? and x.tag_code = ?
                                            and y.cat_sts_code<>'5')
                                    then 'T' else 'F' end";

            using (var cmd = CreateOleDbCommand(sql))
            {
                cmd.Parameters.AddWithValue("nIsbn", isbn);
                cmd.Parameters.AddWithValue("nTagCode", tag);
                return (cmd.ExecuteScalar() as string) == "T";
            }
        }
        #endregion
    }
}
