/*
 * Reads and appends rows of the activityhistory table over the OleDb connection handed to the base
 * repository. GetAllForDates and Get build parameterised commands, walk a data reader and map each
 * row through TransferFromReader. Insert writes one row, then reuses the same command to read back
 * the key the database generated for it. In every command the parameters are added in the same
 * order as their placeholders appear in the SQL, which matters because OleDb binds parameters by
 * position.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using Syrenor.Zaldevex.Common.Helpers;
using Syrenor.Zaldevex.Data.OleDb.Base;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;
using Syrenor.Lib.Common.Extensions;

namespace Syrenor.Zaldevex.Data.OleDb
{
    public class ActivityHistoryRepository : BaseRepository, IActivityHistoryRepository
    {
        public ActivityHistoryRepository(OleDbConnection connection)
            : base(connection)
        {
        }

        /// <summary>
        /// Returns the rows dated within the range, newest first, or an empty list when none match.
        /// </summary>
        public IEnumerable<ActivityHistory> GetAllForDates(DateTime fromDate, DateTime toDate)
        {
            var list = new List<ActivityHistory>();

            using (var cmd = CreateOleDbCommand(@"
                select * from activityhistory 
                where historydate >= :fromDate and historydate <= :toDate
                order by historydate desc"))
            {
                cmd.Parameters.AddWithValue("fromDate", fromDate);
                // The upper bound is moved to the last second of toDate's day, so a toDate of
                // 14:30 still takes in rows up to 23:59:59 that day. fromDate is used as given,
                // time included. Insert stores dates through GetDateTimeWithoutMilliseconds, so
                // rows it writes never fall in the gap after 23:59:59.
                cmd.Parameters.AddWithValue("toDate", toDate.Date.AddDays(1).AddSeconds(-1));
                var rdr = cmd.ExecuteReader();
                while (rdr.Read())
                {
                    list.Add(TransferFromReader(rdr));
                }
                rdr.Close();
            }

            return list;
        }

        public ActivityHistory Get(long historyId)
        {
            // Stays null when no row has this id.
            ActivityHistory activityHistory = null;
            using (var cmd = CreateOleDbCommand(@"select * from activityhistory where historyid = :historyid"))
            {
                cmd.Parameters.AddWithValue("historyid", historyId);
                var rdr = cmd.ExecuteReader();
                if (rdr.Read())
                {
                   activityHistory = TransferFromReader(rdr);
                }
                rdr.Close();
            }

            return activityHistory;
        }

        public long Insert(ActivityHistory activityHistory)
        {
            using (var cmd = CreateOleDbCommand(@"
                insert into activityhistory (historydate, description, tablename, operation, keyvalues, gdpr, createdby) 
                values (:historydate, :description, :tablename, :operation, :keyvalues, :gdpr, :createdby)"))
            {
                cmd.Parameters.AddWithValue("historydate", activityHistory.HistoryDate.GetDateTimeWithoutMilliseconds());
                // Text values are cut to a fixed length before binding: 50 characters here, 25 for
                // operation.
                cmd.Parameters.AddWithValue("description", activityHistory.Description.Truncate(50));
                // A null or empty string is stored as a database NULL, not as an empty string.
                cmd.Parameters.AddWithValue("tablename", !string.IsNullOrEmpty(activityHistory.TableName)
                    ? activityHistory.TableName.Truncate(50) as object
                    : DBNull.Value);
                cmd.Parameters.AddWithValue("operation", !string.IsNullOrEmpty(activityHistory.Operation)
                    ? activityHistory.Operation.Truncate(25) as object
                    : DBNull.Value);
                cmd.Parameters.AddWithValue("keyvalues", !string.IsNullOrEmpty(activityHistory.KeyValues)
                    ? activityHistory.KeyValues.Truncate(50) as object
                    : DBNull.Value);
                cmd.Parameters.AddWithValue("gdpr", activityHistory.Gdpr);
                // A blank CreatedBy falls back to the current user name from UserHelper.
                cmd.Parameters.AddWithValue("createdby", string.IsNullOrEmpty(activityHistory.CreatedBy) ? UserHelper.GetUserName() : activityHistory.CreatedBy);
                
                cmd.ExecuteNonQueryErrorIfNoRows();

                // @@identity gives the last identity value generated on this connection, so it has
                // to run on the same connection right after the insert. The command is reused for
                // that, and the new text has no placeholders.
                cmd.CommandText = "select @@identity";
                return Convert.ToInt64(cmd.ExecuteScalar());
            }
        }

        /// <summary>
        /// HistoryId goes through Convert.ToInt64, so any integer column type works. HistoryDate
        /// and Gdpr are cast directly, so a NULL in either column throws. String columns read
        /// through "as" become null when they hold DBNull.
        /// </summary>
        private ActivityHistory TransferFromReader(OleDbDataReader rdr)
        {
            var activityHistory = new ActivityHistory
            {
                HistoryId = Convert.ToInt64(rdr["HistoryId"]),
                HistoryDate = (DateTime)rdr["HistoryDate"],
                Description = rdr["Description"] as string,
                TableName = rdr["TableName"] as string,
                Operation = rdr["Operation"] as string,
                KeyValues = rdr["KeyValues"] as string,
                Gdpr = (bool)rdr["Gdpr"],
                CreatedBy = rdr["CreatedBy"] as string
            };
            return activityHistory;
        }
    }
}
