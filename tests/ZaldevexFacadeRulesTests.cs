using System.Collections.Generic;
using System.Data;
using Moq;
using Syrenor.Zaldevex.Facade;
using Syrenor.Zaldevex.Interfaces.Data;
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
        public void SchoolYearWithClassesOrLoansIsNotDeleted()
        {
            var classes = new Mock<IBdClassManager>();
            classes.Setup(c => c.GetForYear("Y7")).Returns(new[] { new BdClass { ClsCode = "7A", YearCode = "Y7" } });
            var trans = new Mock<ITransRepository>();
            trans.Setup(t => t.GetAll(It.IsAny<string>(), It.IsAny<IDbDataParameter[]>())).Returns(new Trans[0]);
            trans.Setup(t => t.GetAll(It.IsAny<string>(), It.Is<IDbDataParameter[]>(p => "Y9".Equals(p[0].Value)))).Returns(new[] { new Trans() });
            var manager = new BdYearManager(null, classes.Object, null, null, trans.Object);

            Assert.False(manager.CanDelete("Y7", out var message));
            Assert.Equal(BdYearController.YearCannotBeDeletedBdClassExists, message);
            Assert.False(manager.CanDelete("Y9", out message));
            Assert.Equal(BdYearController.YearCannotBeDeletedYearUsedInLedgerEntries, message);
            Assert.True(manager.CanDelete("Y8", out message));
            Assert.Equal(string.Empty, message);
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

        [Fact]
        public void ClassWithBorrowersOrLoansIsNotDeletedAndEveryReasonIsGiven()
        {
            var borrowers = new Mock<IBorrowerRepository>();
            borrowers.Setup(b => b.GetForClass("7A")).Returns(new List<BorrowerInclFeeViewModel> { new BorrowerInclFeeViewModel() });
            var trans = new Mock<ITransRepository>();
            trans.Setup(t => t.GetAll(It.IsAny<string>(), It.IsAny<IDbDataParameter[]>())).Returns(new[] { new Trans() });
            var classes = new Mock<IBdClassRepository>();
            classes.Setup(c => c.GetAll(It.IsAny<string>(), It.IsAny<IDbDataParameter[]>())).Returns(new BdClass[0]);
            var config = new Mock<IConfigManager>();
            config.Setup(c => c.GetClassLabel()).Returns("Tutor Group");
            var manager = new BdClassManager(classes.Object, borrowers.Object, null, null, null, trans.Object, config.Object);

            Assert.False(manager.CanDelete("7A", out var message));
            Assert.Equal(Labels.SomeOf + "Tutor Group, " + Labels.SomeTransactionsForA + "Tutor Group.", message);
        }
    }
}
