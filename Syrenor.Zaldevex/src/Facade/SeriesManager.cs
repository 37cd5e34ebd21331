/*
 * Lists and adds reference series. A series built from a plain description is created active and
 * already approved, with the current user as both creator and approver and an empty ExternalId. A
 * passed RefSeries object is stored as given. Both AddSeriesIfNotExist overloads skip blank
 * descriptions and ones the repository reports as existing, and they check before any transaction
 * opens.
 */
using System;
using System.Collections.Generic;
using Syrenor.Zaldevex.Common.Helpers;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Interfaces.Facade;
using Syrenor.Zaldevex.Interfaces.Logic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Facade
{
    /// <inheritdoc cref="ISeriesManager" />
    public class SeriesManager : BaseManager, ISeriesManager
    {
        private readonly IRefSeriesRepository refSeriesRepository;
        private readonly IActivityHistoryLogic activityHistoryLogic;
        private readonly IUnitOfWork unitOfWork;

        /// <summary>
        /// Constructor for SeriesManager
        /// </summary>
        /// <param name="refSeriesRepository"></param>
        /// <param name="activityHistoryLogic"></param>
        /// <param name="unitOfWork"></param>
        public SeriesManager(IRefSeriesRepository refSeriesRepository, IActivityHistoryLogic activityHistoryLogic, IUnitOfWork unitOfWork)
        {
            this.refSeriesRepository = refSeriesRepository;
            this.activityHistoryLogic = activityHistoryLogic;
            this.unitOfWork = unitOfWork;
        }

        /// <inheritdoc />
        public IEnumerable<RefSeries> GetAll()
        {
            var q = refSeriesRepository.GetAll();
            return q;
        }

        /// <inheritdoc />
        public void AddSeries(string seriesDescription)
        {
            using var logctx = CreateLoggingContext(nameof(seriesDescription), seriesDescription);
            unitOfWork.DoTransaction(() =>
            {
                // Creator and approver are both the current user, and the two timestamps come from
                // separate DateTime.Now calls.
                refSeriesRepository.Add(new RefSeries
                {
                    Description = seriesDescription,
                    Active = true,
                    CreatedBy = UserHelper.GetUserName(),
                    DateCreated = DateTime.Now,
                    ApprovedBy = UserHelper.GetUserName(),
                    ApprovedDate = DateTime.Now,
                    ExternalId = string.Empty
                });
            });
        }

        /// <inheritdoc />
        public void AddSeriesIfNotExist(RefSeries refSeries)
        {
            using var logctx = CreateLoggingContext(nameof(refSeries), refSeries);
            // Only Description is checked. A value of "   " or null returns without writing, and a
            // description Exists reports as present is also skipped.
            if (string.IsNullOrWhiteSpace(refSeries.Description) || refSeriesRepository.Exists(refSeries.Description))
            {
                return;
            }
            unitOfWork.DoTransaction(() =>
            {
                // Stored as passed: no audit fields, Active flag or approval are filled in here,
                // unlike AddSeries.
                refSeriesRepository.Add(refSeries);
            });
        }

        /// <inheritdoc />
        public void AddSeriesIfNotExist(string seriesDescription)
        {
            using var logctx = CreateLoggingContext(nameof(seriesDescription), seriesDescription);
            // The same blank and existence checks as the RefSeries overload, applied to the bare
            // description.
            if (string.IsNullOrWhiteSpace(seriesDescription) || refSeriesRepository.Exists(seriesDescription))
            {
                return;
            }
            // AddSeries opens its own transaction and creates the row as active and approved.
            AddSeries(seriesDescription);
        }
    }
}
