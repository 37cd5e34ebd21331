/*
 * Manages library locations, each keyed by a library code plus a location code. Reads come from
 * the location repository, and the per-library listing is filtered and sorted in memory. Inserts,
 * updates and deletes run through the unit of work, each alongside an activity history entry whose
 * detail is the two codes joined by a space. CanDelete asks the catalogue manager whether any book
 * sits in the location; Delete itself performs no check, so the guard depends on callers asking
 * CanDelete first.
 */
namespace Syrenor.Zaldevex.Facade
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Resources;
    using Common.Helpers;
    using Interfaces.Data;
    using Interfaces.Facade;
    using Interfaces.Logic;
    using Model;

    public class LibraryLocationManager : BaseManager, ILibraryLocationManager
    {
        private readonly ILibraryLocationRepository _libraryLocationRepository;
        private readonly ICatalogueManager _catalogueManager;
        private readonly IActivityHistoryLogic _activityHistoryLogic;
        private readonly IUnitOfWork _unitOfWork;

        public LibraryLocationManager(ILibraryLocationRepository libraryLocationRepository,
            ICatalogueManager catalogueManager, IActivityHistoryLogic activityHistoryLogic, IUnitOfWork unitOfWork)
        {
            _libraryLocationRepository = libraryLocationRepository;
            _catalogueManager = catalogueManager;
            _activityHistoryLogic = activityHistoryLogic;
            _unitOfWork = unitOfWork;
        }

        public IEnumerable<LibraryLocation> GetAll()
        {
            var result = _libraryLocationRepository.GetAll();

            return result;
        }

        public IEnumerable<LibraryLocation> GetAllFor(string libraryCode)
        {
            CreateLoggingContext(nameof(libraryCode), libraryCode);
            
            // Filtering and ordering happen in memory after loading every location; ties on
            // SortOrder fall back to Description.
            var result = _libraryLocationRepository.GetAll()
                .Where(y => y.LibraryCode == libraryCode)
                .OrderBy(z => z.SortOrder)
                .ThenBy(z => z.Description);

            // The returned sequence is lazy. Filtering and sorting happen when the caller
            // enumerates it, and again on each further enumeration.
            return result;
        }

        public bool Exists(string libraryCode, string locnCode)
        {
            CreateLoggingContext(
                new Dictionary<string, object>
                {
                    {nameof(libraryCode), libraryCode},
                    {nameof(locnCode), locnCode}
                });
            
            // Any non-null row returned for the exact pair of codes counts as present.
            var result = _libraryLocationRepository.Get(libraryCode, locnCode) != null;
            return result;
        }
        
        public void Insert(LibraryLocation libraryLocation)
        {
            CreateLoggingContext(nameof(libraryLocation), libraryLocation);

            _unitOfWork.DoTransaction(() =>
            {
                _libraryLocationRepository.Insert(libraryLocation);
                // Insert and its history row commit together or not at all.
                _activityHistoryLogic.AddActivityHistory(DateTime.Now, ActivityHistoryType.LibraryLocations, ActivityHistoryType.LibraryLocations, "Insert", libraryLocation.LibraryCode + " " + libraryLocation.LocnCode, false, UserHelper.GetUserName());
            });
        }

        /// <summary>
        /// Update writes the same detail format as Insert, so the codes on the incoming object
        /// identify the changed row in the history.
        /// </summary>
        public void Update(LibraryLocation libraryLocation)
        {
            CreateLoggingContext(nameof(libraryLocation), libraryLocation);
            
            _unitOfWork.DoTransaction(() =>
            {
                _libraryLocationRepository.Update(libraryLocation);

                // The detail text is the library code, a space, then the location code; codes
                // "MAIN" and "A1" give "MAIN A1".
                _activityHistoryLogic.AddActivityHistory(DateTime.Now, ActivityHistoryType.LibraryLocations, ActivityHistoryType.LibraryLocations, "Update",
                    libraryLocation.LibraryCode + " " + libraryLocation.LocnCode, false, UserHelper.GetUserName());
            });
        }

        public bool CanDelete(string libraryCode, string locnCode, out string message)
        {
            CreateLoggingContext(
                new Dictionary<string, object>
                {
                    {nameof(libraryCode), libraryCode},
                    {nameof(locnCode), locnCode}
                });
            message = string.Empty;
            
            // A location code of exactly "Lost" is refused in every library, whether or not books
            // use it. The comparison is exact and case-sensitive.
            if (locnCode == "Lost")
            {
                message = Strings.ALM_Facade_CantDeleteLost;
                return false;
            }
            
            // Any book in the location blocks deletion. Because the message is set only here, the
            // return below is true exactly when neither check found a problem.
            if (_catalogueManager.BooksByLocation(libraryCode, locnCode))
            {
                message = Strings.ALM_Facade_LocationInUse;
            }
            
            return string.IsNullOrEmpty(message);
        }

        public void Delete(string libraryCode, string locnCode)
        {
            CreateLoggingContext(
                new Dictionary<string, object>
                {
                    {nameof(libraryCode), libraryCode},
                    {nameof(locnCode), locnCode}
                });
            
            _unitOfWork.DoTransaction(() =>
            {
                _libraryLocationRepository.Delete(libraryCode, locnCode);

                // The history row records the deletion; it rolls back with the delete on failure.
                _activityHistoryLogic.AddActivityHistory(DateTime.Now, ActivityHistoryType.LibraryLocations, ActivityHistoryType.LibraryLocations, "Delete",
                    libraryCode + " " + locnCode, false, UserHelper.GetUserName());
            });
        }
    }
}
