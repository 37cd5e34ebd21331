namespace Syrenor.Zaldevex.Data.OleDb
{
    /// <summary>
    /// The SQL of the school term repository that is not written inline.
    /// </summary>
    public partial class SchoolTermRepository
    {
        /// <summary>
        /// The terms covering the one date parameter, both ends inclusive, earliest first.
        /// </summary>
        private const string GetForDateSql = "SELECT * FROM SchoolTerm WHERE DateFrom <= @Date1 AND DateTo >= @Date1 ORDER BY DateFrom";
    }
}
