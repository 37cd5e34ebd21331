using System.Collections.Generic;
using System.Linq;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Interfaces.Logic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Logic
{
    /// <summary>
    /// Finds catalogue items whose current status is flagged to become active again.
    /// </summary>
    public class InactiveItemsLogic : IInactiveItemsLogic
    {
        private readonly ICatalogueViewRepository _catalogueViewRepository;
        private readonly IBdCatalogueStatusRepository _catalogueStatusRepository;

        public InactiveItemsLogic(ICatalogueViewRepository catalogueViewRepository, IBdCatalogueStatusRepository catalogueStatusRepository)
        {
            _catalogueViewRepository = catalogueViewRepository;
            _catalogueStatusRepository = catalogueStatusRepository;
        }

        /// <summary>
        /// Returns every catalogue item in any status that is not active (SearchInd off, what the
        /// schema reads as IsActive). If every status is active, the list is empty.
        /// </summary>
        public IEnumerable<CatalogueView> GetItemsToMakeActive()
        {
            var returnVal = new List<CatalogueView>();

            foreach (var bdCatalogueStatus in _catalogueStatusRepository.GetAll().Where(x=>!x.SearchInd))
            {
                // Items are appended status by status, so the list is grouped in the order the
                // statuses are returned.
                returnVal.AddRange(_catalogueViewRepository.GetAllOfStatus(bdCatalogueStatus.CatStsCode));
            }

            return returnVal;
        }

    }
}
