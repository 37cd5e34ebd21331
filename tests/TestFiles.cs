using System;
using System.IO;

namespace Zaldevex.Tests
{
    /// <summary>
    /// The settings file the code reads beside the program, written once per test run and naming
    /// files in a folder of the run's own.
    /// </summary>
    public static class TestFiles
    {
        public static readonly string Folder = Path.Combine(Path.GetTempPath(), "zaldevex-tests-" + Guid.NewGuid().ToString("N"));

        public static string DatabaseName => Path.Combine(Folder, "Zaldevex.mdb");

        public static string WorkgroupName => Path.Combine(Folder, "Zaldevex.mdw");

        static TestFiles()
        {
            Directory.CreateDirectory(Folder);
            File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Zaldevex.Config"),
                "<?xml version=\"1.0\"?>\n<SchoolLibraryConfig>\n" +
                "  <DatabaseName>" + DatabaseName + "</DatabaseName>\n" +
                "  <WorkgroupName>" + WorkgroupName + "</WorkgroupName>\n" +
                "  <ZaldevexOnlineEnabled>false</ZaldevexOnlineEnabled>\n" +
                "  <AutomaticUpdateCheckEnabled>true</AutomaticUpdateCheckEnabled>\n" +
                "</SchoolLibraryConfig>\n");
        }

        public static void Ensure()
        {
        }
    }
}
