/*
 * Declares stock report queries, with fiction searched by description and class code and
 * non-fiction by description and Dewey number.
 */
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Facade
{
    public interface IStockReportManager
    {
        IEnumerable<StockFictionView> GetAllFictionViews(string searchDescription, string searchClassCode);
        IEnumerable<StockNonFictionView> GetAllNonFictionViews(string searchDescription, string searchDeweyNo);
    }
}
