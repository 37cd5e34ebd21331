/*
 * Reads and writes catalogue_spine_label rows, each keyed by a numeric cat_spine_label_id and tied
 * to a copy by barcode. SelectSql lists the label columns from that one table, with no joins and
 * no filter, and TransferFromReader maps them. Insert and Update bind the same fields in the order
 * of their ? markers and turn an unset print date or printer into DBNull, so those two columns
 * come back as null on read.
 */
using System;
using System.Data;
using System.Data.OleDb;
using Syrenor.Zaldevex.Data.OleDb.Base;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;
using Syrenor.Lib.Common.Extensions;

namespace Syrenor.Zaldevex.Data.OleDb
{
    public class CatalogueSpineLabelRepository : BaseReadableRepository<CatalogueSpineLabel>, ICatalogueSpineLabelRepository
    {
        public CatalogueSpineLabelRepository(OleDbConnection connection) : base(connection)
        {
        }

        #region Query

        public override string SelectSql => @"
                select cat_spine_label_id,
                       barcode,
                       last_updated,
                       updated_by,
                       class_code_original,
                       author_original,
                       date_printed,
                       printed_by
                from catalogue_spine_label";

        public override string GroupBySql => string.Empty;

        public override string OrderBySql => string.Empty;
        #endregion


        #region Commands
        /// <summary>
        /// cat_spine_label_id is not in the column list, so the database fills it. The
        /// CatSpineLabelId on the passed object is not set by this method.
        /// </summary>
        public void Insert(CatalogueSpineLabel catalogueSpineLabel)
        {
            const string sql = @"insert into catalogue_spine_label
                                (
                                    barcode,
                                    last_updated,
                                    updated_by,
                                    class_code_original,
                                    author_original,
                                    date_printed,
                                    printed_by
                                )
                                VALUES (?, ?, ?, ?, ?, ?, ?)";

            using (var cmd = CreateOleDbCommand(sql))
            {
                cmd.Parameters.AddWithValue("nBarcode", catalogueSpineLabel.Barcode);
                cmd.Parameters.AddWithValue("nLastUpdated", catalogueSpineLabel.LastUpdated.GetDateTimeWithoutMilliseconds());
                cmd.Parameters.AddWithValue("nUpdatedBy", catalogueSpineLabel.UpdatedBy);
                cmd.Parameters.AddWithValue("nClassCodeOriginal", catalogueSpineLabel.ClassCodeOriginal);
                cmd.Parameters.AddWithValue("nAuthorOriginal", catalogueSpineLabel.AuthorOriginal);
                // The cast to object gives both branches of the conditional one type, since
                // DateTime and DBNull share none. An unset date is stored as SQL NULL by binding
                // DBNull.Value.
                cmd.Parameters.AddWithValue("nDatePrinted", catalogueSpineLabel.DatePrinted.HasValue
                        ? (object)catalogueSpineLabel.DatePrinted.GetDateTimeWithoutMilliseconds()
                        : DBNull.Value);
                // Both null and empty PrintedBy become DBNull, so "" is stored as NULL and reads
                // back as null.
                cmd.Parameters.AddWithValue("nPrintedBy", string.IsNullOrEmpty(catalogueSpineLabel.PrintedBy)
                    ? (object)DBNull.Value
                    : catalogueSpineLabel.PrintedBy);
                cmd.ExecuteNonQueryErrorIfNoRows();
            }
        }

        /// <summary>
        /// Rewrites every label column, barcode included, for the row matched by id. That lets a
        /// label move to another copy, and the same DBNull rules as Insert apply to the print date
        /// and printer.
        /// </summary>
        public void Update(CatalogueSpineLabel catalogueSpineLabel)
        {
            const string sql = @"update catalogue_spine_label
                                 set barcode = ?,
                                     last_updated = ?,
                                     updated_by = ?,
                                     class_code_original = ?,
                                     author_original = ?,
                                     date_printed = ?,
                                     printed_by = ?
                                 where cat_spine_label_id = ?";

            using (var cmd = CreateOleDbCommand(sql))
            {
                cmd.Parameters.AddWithValue("nBarcode", catalogueSpineLabel.Barcode);
                cmd.Parameters.AddWithValue("nLastUpdated", catalogueSpineLabel.LastUpdated.GetDateTimeWithoutMilliseconds());
                cmd.Parameters.AddWithValue("nUpdatedBy", catalogueSpineLabel.UpdatedBy);
                cmd.Parameters.AddWithValue("nClassCodeOriginal", catalogueSpineLabel.ClassCodeOriginal);
                cmd.Parameters.AddWithValue("nAuthorOriginal", catalogueSpineLabel.AuthorOriginal);
                cmd.Parameters.AddWithValue("nDatePrinted", catalogueSpineLabel.DatePrinted.HasValue
                        ? (object)catalogueSpineLabel.DatePrinted.GetDateTimeWithoutMilliseconds()
                        : DBNull.Value);
                cmd.Parameters.AddWithValue("nPrintedBy", string.IsNullOrEmpty(catalogueSpineLabel.PrintedBy)
                    ? (object)DBNull.Value
                    : catalogueSpineLabel.PrintedBy);
                // The id is bound last because its marker is the last one, in the where clause.
                cmd.Parameters.AddWithValue("nCatSpineLabelId", catalogueSpineLabel.CatSpineLabelId);
                cmd.ExecuteNonQueryErrorIfNoRows();
            }
        }

        /// <summary>
        /// Removes one label by id and goes through ExecuteNonQueryErrorIfNoRows, like Insert and
        /// Update.
        /// </summary>
        public void Delete(long catSpineLabelId)
        {
            const string sql = @"delete from catalogue_spine_label where cat_spine_label_id = ?";

            using (var cmd = CreateOleDbCommand(sql))
            {
                cmd.Parameters.AddWithValue("nCatSpineLabelId", catSpineLabelId);
                cmd.ExecuteNonQueryErrorIfNoRows();
            }
        }
        
        #endregion
        #region Implementation
        /// <summary>
        /// Convert.ToInt64 accepts whatever integer or decimal type the provider returns for the
        /// id. last_updated, updated_by, class_code_original and author_original use direct casts
        /// and throw InvalidCastException on DBNull, while date_printed and printed_by use as and
        /// become null.
        /// </summary>
        protected override CatalogueSpineLabel TransferFromReader(IDataReader rdr)
        {
            var catalogueSpineLabel = new CatalogueSpineLabel
            {
                CatSpineLabelId = Convert.ToInt64(rdr["cat_spine_label_id"]),
                Barcode = (string)rdr["barcode"],
                LastUpdated = (DateTime)rdr["last_updated"],
                UpdatedBy = (string)rdr["updated_by"],
                ClassCodeOriginal = (string)rdr["class_code_original"],
                AuthorOriginal = (string)rdr["author_original"],
                DatePrinted = rdr["date_printed"] as DateTime?,
                PrintedBy = rdr["printed_by"] as string
            };
            return catalogueSpineLabel;

        }
        
        #endregion
    }
}
