/*
 * Unit tests, with no database, of the common extension methods: string truncation and cleaning,
 * millisecond removal on dates, comparing and copying objects through reflection over public
 * properties, and flattening nested exception messages.
 */
using System;
using System.Linq;
using Syrenor.Lib.Common.Extensions;
using Xunit;

namespace Zaldevex.Tests
{
    public class LibCommonExtensionsTests
    {
        [Fact]
        public void TruncateTrimsOnlyValuesOverTheLimit()
        {
            // A value over the limit is trimmed and then cut, so the leading spaces go first. A
            // value exactly at the limit is returned untouched. The third value is trimmed to
            // "ab", not padded or cut to 5.
            Assert.Equal("Nar", "  Narnia ".Truncate(3));
            Assert.Equal(" ab ", " ab ".Truncate(4));
            Assert.Equal("ab", "ab        ".Truncate(5));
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

        [Fact]
        public void StringsAreCleanedCheckedCappedAndCut()
        {
            // Slashes, brackets and "!" are removed. Letters including accented ones, digits,
            // spaces, hyphens, semicolons, commas, ampersands and full stops are kept.
            Assert.Equal("AB 1 é-ß;,&.", "A/B (1) é-ß;,&.!".StripSpecialChars());
            // Only plain digit strings count: a decimal point, a minus sign or an empty string all
            // fail.
            Assert.Equal(new[] { true, false, false, false }, new[] { "0123", "12.5", "-1", "" }.Select(value => value.IsNumeric()));
            // Each word's first letter is raised and the other letters are left as they are; the
            // double space is kept.
            Assert.Equal("McDonald  Road", "mcDonald  road".InitCaps());
            Assert.Equal("abc", "abc".SafeSubstring(0, 10));
            // A length running past the end is clipped instead of throwing.
            Assert.Equal("cdef", "abcdef".SafeSubstring(2, 10));
        }

        [Fact]
        public void ObjectsCompareAndCopyByTheirPublicProperties()
        {
            var book = new Book { Title = "Narnia", Copies = 2 };
            var copy = book.CopyObjectTo(new Book());

            Assert.True(book.ObjectsAreEqual(copy));
            Assert.True(new Book().ObjectsAreEqual(new Book()));
            // The Copies values differ (2 against null), so the objects are unequal. Comparing
            // with null gives false rather than throwing.
            Assert.False(book.ObjectsAreEqual(new Book { Title = "Narnia" }));
            Assert.False(book.ObjectsAreEqual(null));
            Assert.True(typeof(Book).HasProperty("Title"));
            // The property lookup is case-sensitive.
            Assert.False(typeof(Book).HasProperty("title"));
        }

        [Fact]
        public void ErrorMessagesFlattenInnerExceptionsOutermostFirst()
        {
            var error = new InvalidOperationException("outer", new ArgumentException("middle", new FormatException("inner")));

            // Each message is prefixed with ": " and ends with CRLF, starting with the outermost
            // exception.
            Assert.Equal(new[] { ": outer", ": middle", ": inner" },
                error.GetErrorMessage().Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries));
        }

        /// <summary>
        /// Copies is nullable so that two empty objects compare equal with null values.
        /// </summary>
        private class Book
        {
            public string Title { get; set; }

            public int? Copies { get; set; }
        }
    }
}
