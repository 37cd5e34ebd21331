namespace Syrenor.Zaldevex.Data.OleDb
{
    /// <summary>
    /// The SQL of the format repository, over ABRA_BD_FORMAT keyed by MEDIA_CODE and FORMAT_CODE.
    /// </summary>
    public partial class BdFormatRepository
    {
        /// <summary>
        /// Rows group by MEDIA_CODE first, then follow SORT_ORDER within each media, with
        /// FORMAT_CODE breaking ties.
        /// </summary>
        private const string GetAllSql = "SELECT * FROM ABRA_BD_FORMAT ORDER BY MEDIA_CODE, SORT_ORDER, FORMAT_CODE";

        private const string GetSql = "SELECT * FROM ABRA_BD_FORMAT WHERE MEDIA_CODE = @MEDIA_CODE AND FORMAT_CODE = @FORMAT_CODE";

        /// <summary>
        /// Only FORMAT_CODE is selected, which is enough to tell whether the pair is present.
        /// </summary>
        private const string ExistsSql = "SELECT FORMAT_CODE FROM ABRA_BD_FORMAT WHERE MEDIA_CODE = @MEDIA_CODE AND FORMAT_CODE = @FORMAT_CODE";

        private const string InsertSql =
            @"INSERT INTO ABRA_BD_FORMAT ([MEDIA_CODE], [FORMAT_CODE], [DESCRIPTION], [SORT_ORDER], [DELETED_IND], [DATE_CREATED], [CREATED_BY])
                VALUES (@MEDIA_CODE, @FORMAT_CODE, @DESCRIPTION, @SORT_ORDER, @DELETED_IND, @DATE_CREATED, @CREATED_BY)";

        /// <summary>
        /// MEDIA_CODE and FORMAT_CODE together pick the row and are never changed by Update.
        /// </summary>
        private const string UpdateSql =
            @"UPDATE ABRA_BD_FORMAT SET DESCRIPTION = @DESCRIPTION, SORT_ORDER = @SORT_ORDER, DELETED_IND = @DELETED_IND,
                LAST_UPDATED = @LAST_UPDATED, UPDATED_BY = @UPDATED_BY
                WHERE MEDIA_CODE = @MEDIA_CODE AND FORMAT_CODE = @FORMAT_CODE";

        private const string DeleteSql = "DELETE FROM ABRA_BD_FORMAT WHERE MEDIA_CODE = @MEDIA_CODE AND FORMAT_CODE = @FORMAT_CODE";
    }
}
