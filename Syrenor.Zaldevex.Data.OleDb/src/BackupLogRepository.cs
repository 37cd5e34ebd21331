/*
 * Records backup actions in BACKUP_LOG: one row per action, read back by type, with RESULT updated
 * after the row exists. Insert returns the new BA_ID, which a caller can later pass to
 * UpdateResult; the same id is the BA_ID that BACKUP_HISTORY rows refer to. VerifyPermissions runs
 * a DELETE on BACKUP_HISTORY restricted to negative BH_ID values.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using Syrenor.Zaldevex.Data.OleDb.Base;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;
using Syrenor.Lib.Common.Extensions;

namespace Syrenor.Zaldevex.Data.OleDb
{
    public class BackupLogRepository : BaseRepository, IBackupLogRepository
    {
        public BackupLogRepository(OleDbConnection connection) : base(connection)
        {
        }

        public void VerifyPermissions()
        {
            // Plain ExecuteNonQuery is used, so matching zero rows is not treated as an error. Any
            // exception raised by the database reaches the caller.
            using (MyOleDbCommand cmd = CreateOleDbCommand("DELETE FROM BACKUP_HISTORY WHERE BH_ID < 0"))
            {
                cmd.ExecuteNonQuery();
            }
        }

        public IEnumerable<BackupLog> GetAllForType(string type)
        {
            List<BackupLog> logs = new List<BackupLog>();
            // Descending BA_ID puts the highest id, the most recently inserted row, first.
            using (MyOleDbCommand cmd = CreateOleDbCommand("SELECT * FROM BACKUP_LOG WHERE TYPE = @type ORDER BY BA_ID DESC"))
            {
                cmd.Parameters.AddWithValue("@type", type);
                OleDbDataReader rdr = cmd.ExecuteReader();
                while (rdr.Read())
                {
                    logs.Add(GetFromRdr(rdr));
                }
                rdr.Close();
            }
            return logs;
        }

        /// <summary>
        /// Inserts the specified backup log.
        /// </summary>
        /// <param name="backupLog">The backup log.</param>
        public long Insert(BackupLog backupLog)
        {
            long id;
            // OleDb binds parameters by position, not by name, so the AddWithValue calls below
            // must stay in the same order as the placeholders in VALUES.
            using (MyOleDbCommand cmd = CreateOleDbCommand("INSERT INTO BACKUP_LOG (DATE, TYPE, ACTION, USER_ID, COMMENTS, FILE_NAME, RESULT ) VALUES (@date, @type, @action, @UserId, @Comments, @FileName, @Result)"))
            {
                cmd.Parameters.AddWithValue("@date", backupLog.Date.GetDateTimeWithoutMilliseconds());
                cmd.Parameters.AddWithValue("@type", backupLog.Type);
                cmd.Parameters.AddWithValue("@action", backupLog.Action);
                // UserId goes through Truncate(30) before it is stored. Comments, FileName and
                // Result are passed unchanged.
                cmd.Parameters.AddWithValue("@UserId", backupLog.UserId.Truncate(30));
                cmd.Parameters.AddWithValue("@Comments", backupLog.Comments);
                cmd.Parameters.AddWithValue("@FileName", backupLog.FileName);
                cmd.Parameters.AddWithValue("@Result", backupLog.Result);
                cmd.ExecuteNonQueryErrorIfNoRows();

                // Return the id of the new record;
                cmd.CommandText = "SELECT @@IDENTITY";
                // SELECT @@IDENTITY on the same command reads the id just generated on this
                // connection.
                id = Convert.ToInt64(cmd.ExecuteScalar());
            }
            return id;
        }

        /// <summary>
        /// Updates the result.
        /// </summary>
        /// <param name="baId">The identifier.</param>
        /// <param name="result">The result.</param>
        public void UpdateResult(long baId, string result)
        {
            using (MyOleDbCommand cmd = CreateOleDbCommand("UPDATE BACKUP_LOG SET RESULT = @Result WHERE BA_ID = @baId"))
            {
                // Added in placeholder order, @Result before @baId. Swapping them would bind the
                // id to RESULT and the result text to BA_ID.
                cmd.Parameters.AddWithValue("@Result", result);
                cmd.Parameters.AddWithValue("@baId", baId);
                cmd.ExecuteNonQueryErrorIfNoRows();
            }
        }

        private BackupLog GetFromRdr(OleDbDataReader rdr)
        {
            BackupLog backupLog = new BackupLog();
            backupLog.Id = Convert.ToInt64(rdr["BA_ID"]);
            // Date and type are cast directly and throw on a database null. The remaining columns
            // use as string, so a null becomes null. OleDbDataReader's name lookup falls back to a
            // case-insensitive match, so spellings like "type" and "Comments" still find their
            // columns.
            backupLog.Date = (DateTime) rdr["DATE"];
            backupLog.Type = (string) rdr["type"];
            backupLog.Action = rdr["ACTION"] as string;
            backupLog.UserId = rdr["USER_ID"] as string;
            backupLog.Comments = rdr["Comments"] as string;
            backupLog.FileName = rdr["File_Name"] as string;
            backupLog.Result = rdr["Result"] as string;
            return backupLog;
        }
    }
}
