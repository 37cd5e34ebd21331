/*
 * Touching TestFiles first runs its static constructor, which writes the settings file before the
 * Instance singleton reads it. Settings missing from that file must come back as defaults.
 */
using Syrenor.Zaldevex.Common.Config;
using Xunit;

namespace Zaldevex.Tests
{
    public class SchoolLibraryConfigTests
    {
        [Fact]
        public void LoadReadsTheFileAndFillsTheDefaults()
        {
            TestFiles.Ensure();

            var config = SchoolLibraryConfig.Instance;

            Assert.Equal(TestFiles.DatabaseName, config.DatabaseName);
            Assert.False(config.AutomaticUpdateCheckEnabled);
            Assert.True(config.BackupQuestionEnabled);
            Assert.True(config.IsDatabaseTypeMsAccess());
            Assert.False(config.IsDatabaseTypeSqlServer());
        }
    }
}
