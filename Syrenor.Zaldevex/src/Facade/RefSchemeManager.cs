/*
 * Maintains classification scheme records keyed by scheme code. Updates and deletes, and inserts
 * made through Insert, go through the unit of work's DoTransaction, while reads and existence
 * checks call the repository directly. CanDelete refuses a scheme that books still use, through
 * the book manager, and Delete does not repeat that check. AddSchemeIfNotExist inserts only when
 * the code is not yet present.
 */
using System.Collections;
using System.Collections.Generic;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Interfaces.Facade;
using Syrenor.Zaldevex.Interfaces.Logic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Facade
{
    public class RefSchemeManager : BaseManager, IRefSchemeManager
    {
        private readonly IRefSchemeRepository _refSchemeRepository;
        private readonly IRefBookManager _refBookManager;
        private readonly IActivityHistoryLogic _activityHistoryLogic;
        private readonly IUnitOfWork _unitOfWork;

        public RefSchemeManager(IRefSchemeRepository refSchemeRepository,
                                IRefBookManager refBookManager,
                                IActivityHistoryLogic activityHistoryLogic,
                                IUnitOfWork unitOfWork)
        {
            this._refSchemeRepository = refSchemeRepository;
            this._refBookManager = refBookManager;
            this._activityHistoryLogic = activityHistoryLogic;
            this._unitOfWork = unitOfWork;
        }

        public IEnumerable<RefScheme> GetAll()
        {
            var refSchemes = this._refSchemeRepository.GetAll();

            return refSchemes;

        }

        /// <summary>
        /// The scheme code is the only key checked, and the repository's Exists does the work.
        /// </summary>
        public bool Exists(string schemeCode)
        {
            CreateLoggingContext(nameof(schemeCode), schemeCode);
            var exists = this._refSchemeRepository.Exists(schemeCode);

            return exists;
        }

        /// <summary>
        /// The insert runs inside the unit of work's transaction.
        /// </summary>
        public void Insert(RefScheme refScheme)
        {
            CreateLoggingContext(nameof(refScheme), refScheme);
            this._unitOfWork.DoTransaction(delegate
            {
                this._refSchemeRepository.Insert(refScheme);
            });
        }
        public void Update(RefScheme refScheme)
        {
            CreateLoggingContext(nameof(refScheme), refScheme);
            this._unitOfWork.DoTransaction(delegate
            {
                this._refSchemeRepository.Update(refScheme);
            });
        }

        /// <summary>
        /// The message is set only when books with this scheme code exist. An empty message means
        /// the scheme may be deleted, which is exactly what the return value reports.
        /// </summary>
        public bool CanDelete(string schemeCode, out string message)
        {
            CreateLoggingContext(nameof(schemeCode), schemeCode);
            message = string.Empty;
            if ((this._refBookManager.BooksBySchemeCodeExist(schemeCode)))
            {
                message = "Books with this scheme exist therefore it cannot be deleted.";
            }

            return string.IsNullOrEmpty(message);
        }
        /// <summary>
        /// Deletes inside a transaction and does not run CanDelete's check itself.
        /// </summary>
        public void Delete(string schemeCode)
        {
            CreateLoggingContext(nameof(schemeCode), schemeCode);
            this._unitOfWork.DoTransaction(delegate
            {
                this._refSchemeRepository.Delete(schemeCode);
            });
        }

        /// <summary>
        /// Existence is tested on refScheme.SchemeCode alone, so an existing scheme is left as it
        /// is even when the other fields of refScheme differ.
        /// </summary>
        public void AddSchemeIfNotExist(RefScheme refScheme)
        {
            CreateLoggingContext(nameof(refScheme), refScheme);
            var exists = this._refSchemeRepository.Exists(refScheme.SchemeCode);
            if (exists)
            {
                return;
            }

            // The insert here calls the repository directly rather than going through Insert, so
            // it is not wrapped in DoTransaction.
            this._refSchemeRepository.Insert(refScheme);
        }
    }
}
