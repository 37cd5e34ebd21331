/*
 * Finds the first colour whose ColourCode equals the given code and turns its ColourNo into a
 * Color, treating it as a packed ARGB integer.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Syrenor.Zaldevex.Model;
using Syrenor.Zaldevex.UserInterface.Services.Interfaces;

namespace Syrenor.Zaldevex.UserInterface.Services
{
    public class BdDeweyColourService : IBdDeweyColourService
    {
        #region methods

        public Color GetColourIdForColourCode(IList<BdColour> bdColours, string colourCode)
        {
            // First throws InvalidOperationException when no entry has a matching code.
            var bdColour = bdColours.First(x => x.ColourCode == colourCode);
            var colour = Color.FromArgb(bdColour.ColourNo);
            return colour;
        }

        #endregion
    }
}
