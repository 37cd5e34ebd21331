/*
 * Overrides the SQL fragments and row mapping of BaseReadableRepository to list the distinct
 * keywords of vwKeywordUnique, sorted by keyword.
 */
using System.Data;
using System.Data.OleDb;
using Syrenor.Zaldevex.Data.OleDb.Base;
using Syrenor.Zaldevex.Data.OleDb.Helpers;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Data.OleDb
{
    public class KeywordUniqueViewRepository : BaseReadableRepository<KeywordUniqueView>, IKeywordUniqueViewRepository
    {
        public KeywordUniqueViewRepository(OleDbConnection connection) : base(connection) { }


        public override string SelectSql
        {
            get { return "SELECT DISTINCT Keyword FROM vwKeywordUnique"; }
        }

        /// <summary>
        /// Empty because DISTINCT already removes duplicate keywords, so no grouping is needed.
        /// </summary>
        public override string GroupBySql { get { return string.Empty; } }

        public override string OrderBySql
        {
            get { return "ORDER BY Keyword"; }
        }


        /// <summary>
        /// A DBNull keyword becomes null through the as cast instead of throwing.
        /// </summary>
        protected override KeywordUniqueView TransferFromReader(IDataReader rdr)
        {
            var view = new KeywordUniqueView
            {
                Keyword = rdr["Keyword"] as string,
            };

            return view;
        }
    }
}
