/*
 * Maintains series reference records identified by their description. Inserts, updates and deletes
 * each run inside the unit of work's DoTransaction, and reads go straight to the repository.
 * CanDelete refuses a series that books still refer to, through the book manager. Delete does not
 * repeat that check.
 */
using System.Collections;
using System.Collections.Generic;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Interfaces.Facade;
using Syrenor.Zaldevex.Interfaces.Logic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Facade
{
    public class RefSeriesManager : BaseManager, IRefSeriesManager
    {
        private readonly IRefSeriesRepository _refSeriesRepository;
        private readonly IRefBookManager _refBookManager;
        private readonly IActivityHistoryLogic _activityHistoryLogic;
        private readonly IUnitOfWork _unitOfWork;

        public RefSeriesManager(IRefSeriesRepository refSeriesRepository,
                                IRefBookManager refBookManager,
                                IActivityHistoryLogic activityHistoryLogic,
                                IUnitOfWork unitOfWork)
        {
            this._refSeriesRepository = refSeriesRepository;
            this._refBookManager = refBookManager;
            this._activityHistoryLogic = activityHistoryLogic;
            this._unitOfWork = unitOfWork;
        }

        public IEnumerable<RefSeries> GetAll()
        {
            var refSeries = this._refSeriesRepository.GetAll();

            return refSeries;
        }

        /// <summary>
        /// The insert runs inside the unit of work's transaction.
        /// </summary>
        public void Insert(RefSeries series)
        {
            CreateLoggingContext(nameof(series), series);
            this._unitOfWork.DoTransaction(delegate
            {
                this._refSeriesRepository.Insert(series);
            });

        }

        /// <summary>
        /// The description serves as the lookup key for the existence check.
        /// </summary>
        public bool Exists(string seriesDescription)
        {
            CreateLoggingContext(nameof(seriesDescription), seriesDescription);
            var series = this._refSeriesRepository.Exists(seriesDescription);

            return series;
        }

        public void Update(RefSeries refSeries)
        {
            CreateLoggingContext(nameof(refSeries), refSeries);
            this._unitOfWork.DoTransaction(delegate
            {
                this._refSeriesRepository.Update(refSeries);
            });
        }

        /// <summary>
        /// The return value is true only when no message was set, that is, when BooksBySeriesExist
        /// reports no books for the description.
        /// </summary>
        public bool CanDelete(string description, out string message)
        {
            CreateLoggingContext(nameof(description), description);
            message = string.Empty;
            if ((this._refBookManager.BooksBySeriesExist(description)))
            {
                message = "Books with this series exist therefore it cannot be deleted.";
            }

            return string.IsNullOrEmpty(message);
        }

        /// <summary>
        /// Deletes by description inside a transaction, without the book check done in CanDelete.
        /// </summary>
        public void Delete(string description)
        {
            CreateLoggingContext(nameof(description), description);
            this._unitOfWork.DoTransaction(delegate
            {
                this._refSeriesRepository.Delete(description);
            });
        }
    }
}
