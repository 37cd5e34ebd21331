/*
 * Checks the container name BackupHelper builds from a customer name and a guid.
 */
using System;
using Syrenor.Zaldevex.Azure.Helpers;
using Xunit;

namespace Zaldevex.Tests
{
    public class BackupHelperTests
    {
        [Fact]
        public void ContainerNameKeepsThreeCleanedWordsThenTheGuid()
        {
            var guid = new Guid("0f8fad5b-d9cb-469f-a165-70867728950e");

            Assert.Equal("st-marys-primary-" + guid, BackupHelper.GetContainerName("St. Mary's Primary School", guid));
            // A single 26-letter word comes back lowercased, cut to 25 letters and joined to the
            // guid with no hyphen, while each word kept in the first case ends in one.
            Assert.Equal("abcdefghijklmnopqrstuvwxy" + guid, BackupHelper.GetContainerName("ABCDEFGHIJKLMNOPQRSTUVWXYZ", guid));
        }

        [Fact]
        public void ContainerNameSkipsTheGapLeftByASymbolBetweenWords()
        {
            var guid = new Guid("0f8fad5b-d9cb-469f-a165-70867728950e");

            Assert.Equal("st-mary-school-" + guid, BackupHelper.GetContainerName("St & Mary School", guid));
        }
    }
}
