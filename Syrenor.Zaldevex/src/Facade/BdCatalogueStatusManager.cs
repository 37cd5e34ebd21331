/*
 * Manages catalogue status codes. Reads and existence checks go straight to the repository, while
 * insert, update and delete each run in their own unit-of-work transaction. Before deleting,
 * callers ask CanDelete, which asks the catalogue manager whether any books still carry the code
 * and returns the reason as a message. Delete does not repeat that check itself. Each public call
 * except GetAll first replaces the shared logging context with its argument.
 */
using System.Collections.Generic;
using Syrenor.Zaldevex.Common.Extensions;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Interfaces.Facade;
using Syrenor.Zaldevex.Interfaces.Logic;
using Syrenor.Zaldevex.Model;
using Syrenor.Lib.Common;

namespace Syrenor.Zaldevex.Facade
{
    public class BdCatalogueStatusManager : BaseManager, IBdCatalogueStatusManager
    {
        private readonly IBdCatalogueStatusRepository _bdCatalogueStatusRepository;
        private readonly ICatalogueManager _catalogueManager;
        private readonly IActivityHistoryLogic _activityHistoryLogic;
        private readonly IUnitOfWork _unitOfWork;

        public BdCatalogueStatusManager(IBdCatalogueStatusRepository bdCatalogueStatusRepository, ICatalogueManager catalogueManager,
            IActivityHistoryLogic activityHistoryLogic, IUnitOfWork unitOfWork)
        {
            _bdCatalogueStatusRepository = bdCatalogueStatusRepository;
            _catalogueManager = catalogueManager;
            _activityHistoryLogic = activityHistoryLogic;
            _unitOfWork = unitOfWork;
        }

        public List<BdCatalogueStatus> GetAll() => _bdCatalogueStatusRepository.GetAll();

        public BdCatalogueStatus Get(string catStsCode)
        {
            CreateLoggingContext(nameof(catStsCode), catStsCode);

            return _bdCatalogueStatusRepository.Get(catStsCode);
        }

        public bool Exists(string catStsCode)
        {
            CreateLoggingContext(nameof(catStsCode), catStsCode);

            // Existence is checked with a full Get; a null result means the code is absent.
            return _bdCatalogueStatusRepository.Get(catStsCode) != null;
        }

        public void Insert(BdCatalogueStatus bdCatalogueStatus)
        {
            CreateLoggingContext(nameof(bdCatalogueStatus), bdCatalogueStatus);

            _unitOfWork.DoTransaction(
                () => _bdCatalogueStatusRepository.Insert(bdCatalogueStatus));
        }

        public void Update(BdCatalogueStatus bdCatalogueStatus)
        {
            CreateLoggingContext(nameof(bdCatalogueStatus), bdCatalogueStatus);

            _unitOfWork.DoTransaction(
                () => _bdCatalogueStatusRepository.Update(bdCatalogueStatus));
        }

        public bool CanDelete(string catStsCode, out string message)
        {
            CreateLoggingContext(nameof(catStsCode), catStsCode);

            // Starts empty so that an empty message on return means deletion is allowed.
            message = string.Empty;

            // For a code that some books still use, the message becomes the books label and the
            // method returns false; otherwise it returns true with an empty message.
            if (_catalogueManager.BooksByCatStsCodeExist(catStsCode))
            {
                message = Labels.SomeBooksHaveThisStatus;
            }

            return string.IsNullOrEmpty(message);
        }

        public void Delete(string catStsCode)
        {
            CreateLoggingContext(nameof(catStsCode), catStsCode);

            // Runs in its own transaction, separate from any earlier CanDelete call.
            _unitOfWork.DoTransaction(() =>
                _bdCatalogueStatusRepository.Delete(catStsCode));
        }
    }
}
