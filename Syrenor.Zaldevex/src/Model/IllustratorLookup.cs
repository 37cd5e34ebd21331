/*
 * Holds one illustrator name as a single-property lookup row.
 */
using Syrenor.Lib.Common.Extensions;

namespace Syrenor.Zaldevex.Model
{
    
    
    public class IllustratorLookup
    {
        public string Illustrator { get; set; }
    }
}
