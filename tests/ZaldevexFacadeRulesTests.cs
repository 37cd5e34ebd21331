using System;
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
    /// The rules of 003's logic classes and the guards its facade managers keep before a delete or
    /// a barcode reset.
    /// </summary>
    public class ZaldevexFacadeRulesTests
    {
        [Fact]
        public void PupilBarcodesArePaddedWithZerosToTheBarcodeLength()
        {
            // Formatting is exercised without any collaborators, so all eight constructor
            // arguments are null.
            var logic = new ClassBorrowerLogic(null, null, null, null, null, null, null, null);

            // 42 in a length of six gains four leading zeros.
            Assert.Equal("000042", logic.FormatBarcode(42, 6));
            // A length of zero adds no padding.
            Assert.Equal("42", logic.FormatBarcode(42, 0));
            // A seven-digit number in a length of six is kept whole, not cut.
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

            // Ranges 1 and 2 both start at "500", and range 2 (500–509) is narrower than range 1
            // (500–599), so ColourId 2 wins; range 3 starts at "510" and does not match. No range
            // starts at "600", so the result is null.
            Assert.Equal(2, new BdDeweyColourLogic().GetColourForClass(colours, "500").ColourId);
            Assert.Null(new BdDeweyColourLogic().GetColourForClass(colours, "600"));
        }

        [Fact]
        public void LostLocationAndLocationsHoldingBooksAreNotDeleted()
        {
            var catalogue = new Mock<ICatalogueManager>();
            // Only SHELF1 reports books, and the loose mock answers false for any other location.
            catalogue.Setup(c => c.BooksByLocation("MAIN", "SHELF1")).Returns(true);
            var manager = new LibraryLocationManager(null, catalogue.Object, null, null);

            // "Lost" is refused with its own message even though the mock reports no books there.
            Assert.False(manager.CanDelete("MAIN", "Lost", out var message));
            Assert.Equal(Strings.ALM_Facade_CantDeleteLost, message);
            Assert.False(manager.CanDelete("MAIN", "SHELF1", out message));
            Assert.Equal(Strings.ALM_Facade_LocationInUse, message);
            Assert.True(manager.CanDelete("MAIN", "SHELF2", out message));
        }

        [Fact]
        public void BarcodeResetLeavesOutPupilsWithNoApprovedFeeWhenBarcodesWaitForPayment()
        {
            var paid = new BorrowerInclFeeViewModel { PersonId = 1, ClsCode = "7A" };
            var unpaid = new BorrowerInclFeeViewModel { PersonId = 2, ClsCode = "7A" };
            var borrowers = new Mock<IBorrowerRepository>();
            borrowers.Setup(b => b.GetForClass("7A")).Returns(new List<BorrowerInclFeeViewModel> { paid, unpaid });
            var classes = new Mock<IBdClassManager>();
            classes.Setup(c => c.GetAllActive()).Returns(new[] { new BdClass { ClsCode = "7A" } });
            var config = new Mock<IConfigManager>();
            config.Setup(c => c.DontIssueBarcodeUntilPaid()).Returns(true);
            var fees = new Mock<IBorrowerFeePaidRepository>();
            // Only person 1 has an approved fee record, so person 2 counts as unpaid.
            fees.Setup(f => f.GetAll(It.IsAny<string>(), It.IsAny<IDbDataParameter[]>())).Returns(new[] { new BorrowerFeePaidViewModel { PersonId = 1, Approved = true } });
            var unitOfWork = new Mock<IUnitOfWork>();
            // The transaction runs its action at once, so the reset takes effect inside the test.
            unitOfWork.Setup(u => u.DoTransaction(It.IsAny<Action>())).Callback<Action>(a => a());

            new BorrowerManager(borrowers.Object, new ClassBorrowerLogic(null, null, null, null, null, null, null, null), classes.Object, null, unitOfWork.Object, config.Object,
                new Mock<IBdClassRepository>().Object, fees.Object, null, null, null, null, null, null).ResetBarcodesFrom(1);

            // Numbering starts at 1 and goes to the paid pupil; the unpaid pupil is skipped and
            // keeps a null barcode.
            Assert.Equal("1", paid.Barcode);
            Assert.Null(unpaid.Barcode);
        }
    }
}
