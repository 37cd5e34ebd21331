/*
 * Bundles one library's code and description with its Dewey colour entries and its locations in
 * one object.
 */
using System.Collections.Generic;

namespace Syrenor.Zaldevex.Model
{
    using System.Collections.Generic;


    public class LibraryMap
    {
        public string LibraryCode { get; set; }
        public string LibraryDescription { get; set; }
        public IEnumerable<BdDeweyColourViewModel> BdDeweyColourViewModels { get; set; }
        public IEnumerable<LibraryLocation> LibraryLocations { get; set; }
    }
}
