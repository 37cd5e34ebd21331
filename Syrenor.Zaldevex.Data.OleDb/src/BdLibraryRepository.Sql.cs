namespace Syrenor.Zaldevex.Data.OleDb
{
    /// <summary>
    /// The SQL of the library repository, over ABRA_BD_LIBRARY keyed by LIBRARY_CODE.
    /// </summary>
    public partial class BdLibraryRepository
    {
        /// <summary>
        /// LIBRARY_CODE breaks ties between equal SORT_ORDER values, so the listing order stays
        /// fixed.
        /// </summary>
        private const string GetAllSql = "SELECT * FROM ABRA_BD_LIBRARY ORDER BY SORT_ORDER, LIBRARY_CODE";

        private const string GetSql = "SELECT * FROM ABRA_BD_LIBRARY WHERE LIBRARY_CODE = @LIBRARY_CODE";

        private const string InsertSql =
            @"INSERT INTO ABRA_BD_LIBRARY ([LIBRARY_CODE], [DESCRIPTION], [SORT_ORDER], [DELETED_IND], [DATE_CREATED], [CREATED_BY])
                VALUES (@LIBRARY_CODE, @DESCRIPTION, @SORT_ORDER, @DELETED_IND, @DATE_CREATED, @CREATED_BY)";

        /// <summary>
        /// LIBRARY_CODE only selects the row; it cannot be changed through Update.
        /// </summary>
        private const string UpdateSql =
            @"UPDATE ABRA_BD_LIBRARY SET DESCRIPTION = @DESCRIPTION, SORT_ORDER = @SORT_ORDER, DELETED_IND = @DELETED_IND,
                LAST_UPDATED = @LAST_UPDATED, UPDATED_BY = @UPDATED_BY
                WHERE LIBRARY_CODE = @LIBRARY_CODE";

        /// <summary>
        /// Removes the row outright, unlike setting DELETED_IND through Update.
        /// </summary>
        private const string DeleteSql = "DELETE FROM ABRA_BD_LIBRARY WHERE LIBRARY_CODE = @LIBRARY_CODE";
    }
}
