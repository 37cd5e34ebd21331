using System.Collections.Generic;
using Moq;
using Syrenor.Zaldevex.Facade;
using Syrenor.Zaldevex.Interfaces.Facade;
using Syrenor.Zaldevex.Logic;
using Syrenor.Zaldevex.Model;
using Syrenor.Zaldevex.Facade.Resources;
using Xunit;

namespace Zaldevex.Tests
{
    /// <summary>
    /// The rules of 003's logic classes and the guards its facade managers keep before a delete.
    /// </summary>
    public class ZaldevexFacadeRulesTests
    {
        [Fact]
        public void PupilBarcodesArePaddedWithZerosToTheBarcodeLength()
        {
            var logic = new ClassBorrowerLogic(null, null, null, null, null, null, null, null);

            Assert.Equal("000042", logic.FormatBarcode(42, 6));
            Assert.Equal("42", logic.FormatBarcode(42, 0));
            Assert.Equal("1234567", logic.FormatBarcode(1234567, 6));
        }

        [Fact]
        public void DeweyColourIsTheNarrowestRangeStartingAtTheClassCode()
        {
            var colours = new List<BdDeweyColour>
            {
                new BdDeweyColour { ColourId = 1, DeweyNoFrom = "500", DeweyNoTo = "599" },
                new BdDeweyColour { ColourId = 2, DeweyNoFrom = "500", DeweyNoTo = "509" },
                new BdDeweyColour { ColourId = 3, DeweyNoFrom = "510", DeweyNoTo = "519" }
            };

            Assert.Equal(2, new BdDeweyColourLogic().GetColourForClass(colours, "500").ColourId);
            Assert.Null(new BdDeweyColourLogic().GetColourForClass(colours, "600"));
        }

        [Fact]
        public void LostLocationAndLocationsHoldingBooksAreNotDeleted()
        {
            var catalogue = new Mock<ICatalogueManager>();
            catalogue.Setup(c => c.BooksByLocation("MAIN", "SHELF1")).Returns(true);
            var manager = new LibraryLocationManager(null, catalogue.Object, null, null);

            Assert.False(manager.CanDelete("MAIN", "Lost", out var message));
            Assert.Equal(Strings.ALM_Facade_CantDeleteLost, message);
            Assert.False(manager.CanDelete("MAIN", "SHELF1", out message));
            Assert.Equal(Strings.ALM_Facade_LocationInUse, message);
            Assert.True(manager.CanDelete("MAIN", "SHELF2", out message));
        }
    }
}
