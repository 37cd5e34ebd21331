/*
 * Counts catalogue items per non-fiction subject group, where each group covers an inclusive range
 * of Dewey numbers. Like the fiction view, it supplies select, group-by and order-by SQL through
 * BaseReadableRepository overrides and maps each result row to a StockNonFictionView.
 */
namespace Syrenor.Zaldevex.Data.OleDb
{
    using System;
    using System.Data;

    using Base;
    using Interfaces.Data;
    using Model;

    public class StockNonFictionViewRepository : BaseReadableRepository<StockNonFictionView>, IStockNonFictionViewRepository
    {
        public StockNonFictionViewRepository(OleDbConnection connection)
            : base(connection)
        {
        }

        public override string SelectSql
        {
            get
            {
                // The join is a range test, inclusive at both ends. An item counts toward every
                // group whose DeweyNoFrom to DeweyNoTo range contains its ClassCode. With
                // overlapping ranges such as 500 to 599 and 590 to 599, an item at 595 is counted
                // in both groups, while an item outside every range is not counted at all.
                const string selectSql =
                    @"SELECT DISTINCT DeweyNoFrom, DeweyNoTo, rsg.Description, COUNT(Barcode) AS Cnt FROM Catalogue JOIN ResourceSubjectGroupView rsg ON (Catalogue.ClassCode >= rsg.DeweyNoFrom) AND (Catalogue.ClassCode <= rsg.DeweyNoTo)";
                return selectSql;
            }
        }

        public override string GroupBySql
        {
            get
            {
                // Grouping by both range ends as well as the description keeps apart groups that
                // share a description but cover different ranges.
                const string selectStatement = @"GROUP BY DeweyNoFrom, DeweyNoTo, rsg.Description";
                return selectStatement;
            }
        }

        public override string OrderBySql
        {
            get
            {
                const string orderByStatement = @"Order By DeweyNoFrom, DeweyNoTo, rsg.Description";
                return orderByStatement;
            }
        }

        protected override StockNonFictionView TransferFromReader(IDataReader rdr)
        {
            // DeweyNoFrom, DeweyNoTo and Description are read with as string, so each becomes null
            // if its column holds DBNull or a non-string value. Convert.ToInt32 accepts the count
            // in whatever integer type the provider returns.
            var stockNonFictionView = new StockNonFictionView
                {
                    DeweyNoFrom = rdr[ResourceSubjectGroupViewInfo.DeweyNoFrom] as string,
                    DeweyNoTo = rdr[ResourceSubjectGroupViewInfo.DeweyNoTo] as string,
                    Description = rdr[ResourceSubjectGroupViewInfo.Description] as string,
                    Cnt = Convert.ToInt32(rdr["cnt"])
                };
            return stockNonFictionView;
        }
    }
}
