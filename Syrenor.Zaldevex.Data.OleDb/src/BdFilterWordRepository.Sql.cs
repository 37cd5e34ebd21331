namespace Syrenor.Zaldevex.Data.OleDb
{
    /// <summary>
    /// The SQL of the filter word repository, over ABRA_BD_FILTER_WORD keyed by WORD.
    /// </summary>
    public partial class BdFilterWordRepository
    {
        /// <summary>
        /// WORD breaks ties between equal SORT_ORDER values, so the listing order stays fixed.
        /// </summary>
        private const string GetAllSql = "SELECT * FROM ABRA_BD_FILTER_WORD ORDER BY SORT_ORDER, WORD";

        private const string GetSql = "SELECT * FROM ABRA_BD_FILTER_WORD WHERE WORD = @WORD";

        private const string InsertSql =
            @"INSERT INTO ABRA_BD_FILTER_WORD ([WORD], [TITLE_IND], [KEYWORD_IND], [SORT_ORDER], [DELETED_IND], [DATE_CREATED], [CREATED_BY])
                VALUES (@WORD, @TITLE_IND, @KEYWORD_IND, @SORT_ORDER, @DELETED_IND, @DATE_CREATED, @CREATED_BY)";

        /// <summary>
        /// WORD is the key and only selects the row; it cannot be changed through Update.
        /// </summary>
        private const string UpdateSql =
            @"UPDATE ABRA_BD_FILTER_WORD SET TITLE_IND = @TITLE_IND, KEYWORD_IND = @KEYWORD_IND, SORT_ORDER = @SORT_ORDER,
                DELETED_IND = @DELETED_IND, LAST_UPDATED = @LAST_UPDATED, UPDATED_BY = @UPDATED_BY
                WHERE WORD = @WORD";

        /// <summary>
        /// Removes the row outright, unlike setting DELETED_IND through Update.
        /// </summary>
        private const string DeleteSql = "DELETE FROM ABRA_BD_FILTER_WORD WHERE WORD = @WORD";
    }
}
