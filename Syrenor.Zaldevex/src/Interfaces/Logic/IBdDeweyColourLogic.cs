/*
 * Declares a lookup that picks the colour entry for a class code from a list of colours the caller
 * has already loaded.
 */
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Logic
{
    public interface IBdDeweyColourLogic
    {
        BdDeweyColour GetColourForClass(IList<BdDeweyColour> deweyColours, string classCode);
    }
}
