/*
 * Loads the distinct, non-empty illustrator names from tblTitleMetadata in alphabetical order and
 * wraps each one in an IllustratorLookup. A Stopwatch times the query, and the row count and
 * elapsed milliseconds go to the trace log.
 */
using System.Collections.Generic;
using System.Data.OleDb;
using System.Diagnostics;
using Syrenor.Zaldevex.Data.OleDb.Base;
using Syrenor.Zaldevex.Data.OleDb.Helpers;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Data.OleDb
{
    public class IllustratorLookupRepository : BaseRepository, IIllustratorLookupRepository
    {
        public IllustratorLookupRepository(OleDbConnection connection)
            : base(connection)
        {
        }

        public List<IllustratorLookup> GetIllustrators()
        {
            var iCtr = default(int);

            var ret = new List<IllustratorLookup>();
            var stopwatch = new Stopwatch();
            stopwatch.Start();

            // Both tests are needed: IS NOT NULL drops NULL rows and <> '' drops empty strings,
            // which DISTINCT would otherwise keep as one entry.
            using (var cmd = base.CreateOleDbCommand("SELECT DISTINCT ILLUSTRATOR FROM tblTitleMetadata WHERE ILLUSTRATOR IS NOT NULL AND ILLUSTRATOR <> '' ORDER BY ILLUSTRATOR"))
            {
                var rdr = cmd.ExecuteReader();
                while (rdr.Read())
                {
                    ret.Add(new IllustratorLookup
                    {
                        Illustrator = (string)rdr["ILLUSTRATOR"]
                    });
                    // iCtr always ends equal to ret.Count and only feeds the trace message.
                    iCtr += 1;
                }

                rdr.Close();
            }

            stopwatch.Stop();
            BaseRepository.Logger.Trace("Loaded {iRecs} IllustratorLookups {time} ms", iCtr, stopwatch.ElapsedMilliseconds);

            return ret;
        }
    }
}
