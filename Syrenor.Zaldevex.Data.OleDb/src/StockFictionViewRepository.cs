/*
 * Counts catalogue items per fiction subject group for reporting. The class supplies its select,
 * group-by and order-by SQL through BaseReadableRepository overrides and maps each result row to a
 * StockFictionView.
 */
namespace Syrenor.Zaldevex.Data.OleDb
{
    using System;
    using System.Data;

    using Base;
    using Interfaces.Data;
    using Model;

    public class StockFictionViewRepository : BaseReadableRepository<StockFictionView>, IStockFictionViewRepository
    {
        public StockFictionViewRepository(OleDbConnection connection)
            : base(connection)
        {
        }

        public override string SelectSql
        {
            get
            {
                // Catalogue rows join a group when their ClassCode equals the group's
                // SubjectParentGroupingNo. COUNT(Barcode) counts the non-null barcodes for each
                // class code and description pair.
                const string selectSql =
                    @"SELECT DISTINCT ClassCode, rsg.Description, COUNT(Barcode) AS Cnt FROM Catalogue JOIN ResourceSubjectGroupView rsg ON Catalogue.ClassCode = rsg.SubjectParentGroupingNo";
                return selectSql;
            }
        }

        public override string GroupBySql
        {
            get
            {
                const string selectStatement = @"GROUP BY ClassCode, rsg.Description";
                return selectStatement;
            }
        }

        public override string OrderBySql
        {
            get
            {
                const string orderByStatement = @"Order By ClassCode, rsg.Description";
                return orderByStatement;
            }
        }

        protected override StockFictionView TransferFromReader(IDataReader rdr)
        {
            // ClassCode and Description use as string, so DBNull becomes null. Convert.ToInt32
            // accepts the count in whatever integer type the provider returns.
            var stockFictionView = new StockFictionView
                {
                    ClassCode = rdr[CatalogueInfo.ClassCode] as string,
                    Description = rdr[ResourceSubjectGroupViewInfo.Description] as string,
                    Cnt = Convert.ToInt32(rdr["cnt"])
                };
            return stockFictionView;
        }
    }
}
