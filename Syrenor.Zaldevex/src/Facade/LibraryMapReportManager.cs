/*
 * Builds one map per library, pairing the library's code and description with a colour view list
 * and the locations that belong to it. Libraries come from the library repository and can be
 * narrowed to one code. Every map is put into a list before the method returns.
 */
namespace Syrenor.Zaldevex.Facade
{
    using System.Collections.Generic;
    using System.Linq;
    using Interfaces.Data;
    using Interfaces.Facade;
    using Model;

    public class LibraryMapReportManager : ILibraryMapReportManager
    {
        private readonly IBdLibraryRepository _bdLibraryRepository;
        private readonly IBdDeweyColourViewModelRepository _bdDeweyColourViewModelRepository;
        private readonly ILibraryLocationRepository _libraryLocationRepository;

        public LibraryMapReportManager(IBdLibraryRepository bdLibraryRepository,
            IBdDeweyColourViewModelRepository bdDeweyColourViewModelRepository, ILibraryLocationRepository libraryLocationRepository)
        {
            _bdLibraryRepository = bdLibraryRepository;
            _bdDeweyColourViewModelRepository = bdDeweyColourViewModelRepository;
            _libraryLocationRepository = libraryLocationRepository;
        }

        public IEnumerable<LibraryMap> GetLibraryMaps(string libraryCode)
        {
            // Can pass zero length string (empty) if want for all libraries
            var libraryMaps = new List<LibraryMap>();
            var bdLibraries = _bdLibraryRepository.GetAll();
            // A non-empty code keeps only the library with that exact code; an unknown code leaves
            // none, so an empty list is returned.
            if (!string.IsNullOrEmpty(libraryCode))
                bdLibraries = bdLibraries.Where(x => x.LibraryCode == libraryCode);
            
            foreach (var item in bdLibraries)
            {
                // Each iteration calls both repositories again. The colour list is fetched with
                // the fixed condition "openedInd=1", so every map gets the same set, and all
                // locations are loaded and then filtered to this library code.
                var libraryMap = new LibraryMap
                {
                    LibraryCode = item.LibraryCode,
                    LibraryDescription = item.Description,
                    BdDeweyColourViewModels = _bdDeweyColourViewModelRepository.GetAll("openedInd=1"),
                    LibraryLocations = _libraryLocationRepository.GetAll().Where(x => x.LibraryCode == item.LibraryCode).ToList()
                };
                
                libraryMaps.Add(libraryMap);
            }
            
            return libraryMaps;
        }
    }
}
