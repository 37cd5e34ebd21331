/*
 * Contract for resolving a colour code to a drawing Color, looked up in a caller-supplied list of
 * BdColour entries.
 */
using Syrenor.Zaldevex.Model;
using System.Collections.Generic;
using System.Drawing;

namespace Syrenor.Zaldevex.UserInterface.Services.Interfaces
{
    public interface IBdDeweyColourService
    {
        Color GetColourIdForColourCode(IList<BdColour> bdColours, string colourCode);
    }
}
