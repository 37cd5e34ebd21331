/*
 * Carries one keyword string as a single-property view row.
 */
using Syrenor.Lib.Common.Extensions;

namespace Syrenor.Zaldevex.Model
{
    
    
    public class KeywordUniqueView
    {
        public string Keyword { get; set; }
    }
}
