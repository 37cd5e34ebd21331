using System;
using System.Diagnostics;
using System.IO;

namespace Zaldevex.Tests
{
    /// <summary>
    /// The settings file the code reads beside the program, written once per test run and naming
    /// files in a folder of the run's own; on demand, the database and workgroup files it names.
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

        /// <summary>
        /// Makes the database from 005's Schema.sql and the workgroup from the OleDb stand-in's
        /// Workgroup.sql with sqlite3, as the README shows, once per run.
        /// </summary>
        public static void EnsureDatabase()
        {
            lock (Folder)
            {
                if (!File.Exists(DatabaseName))
                {
                    RunSqlite3(WorkgroupName, "Workgroup.sql");
                    RunSqlite3(DatabaseName, "Schema.sql");
                }
            }
        }

        /// <summary>
        /// A database of one test's own, made from Schema.sql, for work that changes every row of a
        /// table.
        /// </summary>
        public static string NewDatabase(string name)
        {
            EnsureDatabase();
            string file = Path.Combine(Folder, name + ".mdb");
            RunSqlite3(file, "Schema.sql");
            return file;
        }

        private static void RunSqlite3(string file, string script)
        {
            string sql = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, script);
            using (var process = Process.Start(new ProcessStartInfo("sqlite3", "-bail \"" + file + "\" \".read '" + sql + "'\"") { UseShellExecute = false }))
            {
                process.WaitForExit();
                if (process.ExitCode != 0)
                {
                    throw new InvalidOperationException("sqlite3 could not run " + script);
                }
            }
        }
    }
}
