using System.Collections.Generic;
using System.Linq;
using Syrenor.Zaldevex.Interfaces.Logic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Logic
{
    /// <summary>
    /// Picks a display colour entry for a Dewey class code.
    /// </summary>
    public class BdDeweyColourLogic : IBdDeweyColourLogic
    {
        public BdDeweyColourLogic()
        {
        }

        public BdDeweyColour GetColourForClass(IList<BdDeweyColour> deweyColours, string classCode)
        {
            // Only an exact match on DeweyNoFrom qualifies, and the entry with the smallest
            // DeweyNoRange wins; an empty match gives null.
            var range = deweyColours.Where(x => x.DeweyNoFrom.Equals(classCode)).OrderBy(y => y.DeweyNoRange).ToList();
            var result = range.Count == 0 ? null : range.First();
            return result;
        }
    }
}
