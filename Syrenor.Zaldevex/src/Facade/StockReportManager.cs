/*
 * Returns fiction and non-fiction stock views from their repositories, narrowed by an optional
 * free-text search and an optional exact class code or Dewey number. Both methods fetch everything
 * first and then stack lazy Where filters, so the filtering only runs when the caller enumerates
 * the result.
 */
using System.Collections.Generic;
using System.Linq;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Interfaces.Facade;
using Syrenor.Zaldevex.Model;


namespace Syrenor.Zaldevex.Facade
{
    public class StockReportManager : IStockReportManager
    {
        private readonly IStockNonFictionViewRepository _stockNonFictionViewRepository;
        private readonly IStockFictionViewRepository _stockFictionViewRepository;

        public StockReportManager(IStockNonFictionViewRepository stockNonFictionViewRepository, IStockFictionViewRepository stockFictionViewRepository)
        {
            _stockNonFictionViewRepository = stockNonFictionViewRepository;
            _stockFictionViewRepository = stockFictionViewRepository;
        }

        /// <summary>
        /// The two filters are optional and combine with AND. Passing null or empty for both
        /// returns the repository's full set unfiltered.
        /// </summary>
        public IEnumerable<StockFictionView> GetAllFictionViews(string searchDescription, string searchClassCode)
        {
            var stockFictionViews = _stockFictionViewRepository.GetAll();
            
            if (!string.IsNullOrEmpty(searchDescription))
            {
                // A row matches when the search text occurs anywhere in any of the five fields.
                // Case is ignored by uppercasing both sides, so "smi" matches an Author of
                // "Smith".
                stockFictionViews = stockFictionViews.Where(x =>
                {
                    var condition1 = x.Barcode.ToUpper().Contains(searchDescription.ToUpper());
                    var condition2 = x.Title.ToUpper().Contains(searchDescription.ToUpper());
                    var condition3 = x.Author.ToUpper().Contains(searchDescription.ToUpper());
                    var condition4 = x.StatusDescription.ToUpper().Contains(searchDescription.ToUpper());
                    var condition5 = x.LibraryCode.ToUpper().Contains(searchDescription.ToUpper());
                    return condition1 || condition2 || condition3 || condition4 || condition5;
                });
            }

            if (!string.IsNullOrEmpty(searchClassCode))
            {
                // Unlike the description search, the class code must match exactly, including
                // case.
                stockFictionViews = stockFictionViews.Where(x => x.ClassCode == searchClassCode);
            }
            
            return stockFictionViews;
        }

        /// <summary>
        /// Mirrors GetAllFictionViews, with the Dewey number taking the place of the class code as
        /// the exact-match filter.
        /// </summary>
        public IEnumerable<StockNonFictionView> GetAllNonFictionViews(string searchDescription, string searchDeweyNo)
        {
            var stockNonFictionViews = _stockNonFictionViewRepository.GetAll();

            if (!string.IsNullOrEmpty(searchDescription))
            {
                stockNonFictionViews = stockNonFictionViews.Where(x =>
                {
                    var condition1 = x.Barcode.ToUpper().Contains(searchDescription.ToUpper());
                    var condition2 = x.Title.ToUpper().Contains(searchDescription.ToUpper());
                    var condition3 = x.Author.ToUpper().Contains(searchDescription.ToUpper());
                    var condition4 = x.StatusDescription.ToUpper().Contains(searchDescription.ToUpper());
                    var condition5 = x.LibraryCode.ToUpper().Contains(searchDescription.ToUpper());
                    return condition1 || condition2 || condition3 || condition4 ||  condition5;
                });
            }

            // Uses an exact, case-sensitive comparison, so a partial Dewey number such as a
            // leading prefix does not match.
            if (!string.IsNullOrEmpty(searchDeweyNo))
            {
                stockNonFictionViews = stockNonFictionViews.Where(x => x.DeweyNo == searchDeweyNo);
            }
            
            return stockNonFictionViews;
        }
    }
}
