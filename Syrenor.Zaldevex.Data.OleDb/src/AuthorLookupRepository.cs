/*
 * Loads every distinct author heading from CAT_AUTHORITY into a list of AuthorLookup objects,
 * timing the read and logging the row count at trace level. Headings containing any of the
 * excluded substrings are filtered out by the database, not in code.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Syrenor.Zaldevex.Data.OleDb.Base;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;
using System.Data.OleDb;

namespace Syrenor.Zaldevex.Data.OleDb
{
    /// <summary>
    /// Repository for author lookups.
    /// </summary>
    public class AuthorLookupRepository : BaseRepository, IAuthorLookupRepository
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AuthorLookupRepository"/> class.
        /// </summary>
        /// <param name="connection">The connection.</param>
        public AuthorLookupRepository(OleDbConnection connection) : base(connection)
        {
        }

        /// <summary>
        /// Returns all authors.
        /// </summary>
        public List<AuthorLookup> GetAuthors()
        {
            List<AuthorLookup> authors = new List<AuthorLookup>();
            int count = 0;
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            // Each NOT LIKE drops headings containing that substring anywhere. DISTINCT collapses
            // repeated headings, and with no ORDER BY the list comes back in whatever order the
            // database returns.
            using (MyOleDbCommand cmd = CreateOleDbCommand("SELECT DISTINCT HEADING FROM CAT_AUTHORITY WHERE NOT HEADING LIKE '%‡c1%' AND NOT HEADING LIKE '%‡0%' AND NOT HEADING LIKE '%‡1%' AND NOT HEADING LIKE '%‡2%' AND NOT HEADING LIKE '%‡3%' AND NOT HEADING LIKE '%‡4%' AND NOT HEADING LIKE '%‡5%' AND NOT HEADING LIKE '%‡6%' AND NOT HEADING LIKE '%‡7%' AND NOT HEADING LIKE '%‡8%' AND NOT HEADING LIKE '%‡9%' AND NOT HEADING LIKE '%ÿ%'"))
            {
                using (OleDbDataReader rdr = cmd.ExecuteReader())
                {
                    while (rdr.Read())
                    {
                        // A direct cast, so a null HEADING throws InvalidCastException instead of
                        // adding a null author.
                        authors.Add(new AuthorLookup {Author = (string)rdr["HEADING"]});
                        count++;
                    }
                    rdr.Close();
                }
            }
            stopwatch.Stop();
            // count equals authors.Count at this point. The elapsed time covers command creation,
            // execution and reading.
            Logger.Trace("{0} author lookups loaded in {1} ms", count, stopwatch.ElapsedMilliseconds);
            return authors;
        }
    }
}
