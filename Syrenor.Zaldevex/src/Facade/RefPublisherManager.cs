/*
 * Maintains publisher reference records: listing, existence checks, inserts, updates and deletes.
 * Each write goes through the unit of work's DoTransaction, and reads go straight to the
 * repository. CanDelete refuses a publisher that books still refer to, using the book manager.
 * Delete does not call CanDelete itself, so a caller that wants that check runs CanDelete first.
 */
using System.Collections;
using System.Collections.Generic;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Interfaces.Facade;
using Syrenor.Zaldevex.Interfaces.Logic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Facade
{
    public class RefPublisherManager : BaseManager, IRefPublisherManager
    {
        private readonly IRefPublisherRepository _refPublisherRepository;
        private readonly IRefBookManager _refBookManager;
        private readonly IActivityHistoryLogic _activityHistoryLogic;
        private readonly IUnitOfWork _unitOfWork;

        public RefPublisherManager(IRefPublisherRepository refPublisherRepository, 
                                   IRefBookManager refBookManager, 
                                   IActivityHistoryLogic activityHistoryLogic,
                                   IUnitOfWork unitOfWork)
        {
            this._refPublisherRepository = refPublisherRepository;
            this._refBookManager = refBookManager;
            this._activityHistoryLogic = activityHistoryLogic;
            _unitOfWork = unitOfWork;
        }

        public IEnumerable<RefPublisher> GetAll()
        {
            var refPublishers = this._refPublisherRepository.GetAll();

            return refPublishers;
        }

        /// <summary>
        /// Exists is worked out by fetching the publisher by name and testing the result for null,
        /// not by calling a separate repository Exists.
        /// </summary>
        public bool Exists(string name)
        {
            CreateLoggingContext(nameof(name), name);
            var refPublisher = this._refPublisherRepository.Get(name);

            return refPublisher != null;
        }

        public void Insert(RefPublisher refPublisher)
        {
            CreateLoggingContext(nameof(refPublisher), refPublisher);
            // The insert runs inside the unit of work's transaction rather than as a direct
            // repository call.
            this._unitOfWork.DoTransaction(delegate
            {
                this._refPublisherRepository.Insert(refPublisher);
            });

        }

        public void Update(RefPublisher refPublisher)
        {
            CreateLoggingContext(nameof(refPublisher), refPublisher);
            this._unitOfWork.DoTransaction(delegate
            {
                this._refPublisherRepository.Update(refPublisher);
            });
        }

        /// <summary>
        /// A non-empty message means the delete is refused, and the return value is derived from
        /// the message, so the two cannot disagree. The name is checked only against books that use
        /// it as their publisher.
        /// </summary>
        public bool CanDelete(string name, out string message)
        {
            CreateLoggingContext(nameof(name), name);
            message = string.Empty;
            if ((this._refBookManager.BooksByPublisherExist(name)))
            {
                message = "Books with this publisher exist therefore it cannot be deleted.";
            }

            return string.IsNullOrEmpty(message);
        }

        /// <summary>
        /// Deletes by name inside a transaction, without checking for books that refer to the
        /// publisher.
        /// </summary>
        public void Delete(string name)
        {
            CreateLoggingContext(nameof(name), name);
            this._unitOfWork.DoTransaction(delegate
            {
                this._refPublisherRepository.Delete(name);
            });
        }

    }
}
