/*
 * Checks connection-string parsing: empty and equals-less segments are dropped, and each pair
 * splits at its first equals sign, so a key keeps its trailing padding. A missing AccountKey
 * throws.
 */
using System;
using Syrenor.Zaldevex.Azure.Helpers;
using Xunit;

namespace Zaldevex.Tests
{
    public class StorageHelperTests
    {
        [Fact]
        public void ConnectionStringSplitsAtTheFirstEqualsSign()
        {
            // Four segments: the empty one and "junk" drop out, leaving two pairs.
            var parts = StorageHelper.ParseConnectionString("AccountName=lib;;AccountKey=a2V5==;junk");

            Assert.Equal(2, parts.Count);
            Assert.Equal("a2V5==", StorageHelper.GetKeyFromConnectionString("AccountName=lib;AccountKey=a2V5=="));
        }

        [Fact]
        public void MissingAccountKeyThrows()
        {
            Assert.Throws<Exception>(() => StorageHelper.GetKeyFromConnectionString("AccountName=lib"));
        }
    }
}
