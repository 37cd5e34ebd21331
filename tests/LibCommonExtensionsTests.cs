using System;
using Syrenor.Lib.Common.Extensions;
using Xunit;

namespace Zaldevex.Tests
{
    public class LibCommonExtensionsTests
    {
        [Fact]
        public void TruncateTrimsOnlyValuesOverTheLimit()
        {
            Assert.Equal("Nar", "  Narnia ".Truncate(3));
            Assert.Equal(" ab ", " ab ".Truncate(4));
            Assert.Null(((string)null).Truncate(4));
        }

        [Fact]
        public void DatesLoseTheirMilliseconds()
        {
            var date = new DateTime(2024, 3, 1, 10, 15, 30, 750);
            DateTime? none = null;

            Assert.Equal(new DateTime(2024, 3, 1, 10, 15, 30), date.GetDateTimeWithoutMilliseconds());
            Assert.Null(none.GetDateTimeWithoutMilliseconds());
        }
    }
}
