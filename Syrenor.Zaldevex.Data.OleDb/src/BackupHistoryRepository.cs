/*
 * Reads and appends note rows in BACKUP_HISTORY that belong to one backup log entry, identified by
 * BA_ID. GetAllForLog maps each row through GetFromRdr. Insert adds a row and then reads back the
 * identity value the database assigned to it.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using Syrenor.Zaldevex.Data.OleDb.Base;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Data.OleDb
{
    public class BackupHistoryRepository : BaseRepository, IBackupHistoryRepository
    {
        public BackupHistoryRepository(OleDbConnection connection) : base(connection)
        {
        }

        /// <summary>
        /// Returns backup history for the specified log.
        /// </summary>
        /// <param name="baId">The backup for history log.</param>
        /// <returns></returns>
        public IEnumerable<BackupHistory> GetAllForLog(long baId)
        {
            List<BackupHistory> history = new List<BackupHistory>();
            // Ascending BH_ID returns notes in the order their ids were assigned. An unknown baId
            // gives an empty list.
            using (MyOleDbCommand cmd = CreateOleDbCommand("SELECT * FROM BACKUP_HISTORY WHERE BA_ID = @baId ORDER BY BH_ID ASC"))
            {
                cmd.Parameters.AddWithValue("@baId", baId);
                OleDbDataReader rdr = cmd.ExecuteReader();
                while (rdr.Read())
                {
                    history.Add(GetFromRdr(rdr));
                }
                rdr.Close();
            }
            return history;
        }

        /// <summary>
        /// Inserts the specified backup history.
        /// </summary>
        /// <param name="backupHistory">The backup history.</param>
        public long Insert(BackupHistory backupHistory)
        {
            long id;
            using (MyOleDbCommand cmd = CreateOleDbCommand("INSERT INTO BACKUP_HISTORY(BA_ID, NOTES) VALUES (@baId, @notes)"))
            {
                cmd.Parameters.AddWithValue("@baId", backupHistory.BaId);
                cmd.Parameters.AddWithValue("@notes", backupHistory.Notes);
                cmd.ExecuteNonQueryErrorIfNoRows();

                // Return the id of the new record;
                cmd.CommandText = "SELECT @@IDENTITY";
                // The same command, and so the same connection, runs SELECT @@IDENTITY, which
                // yields the last identity generated on that connection: the new BH_ID.
                // Convert.ToInt64 accepts whichever numeric type the provider returns for it.
                id = Convert.ToInt64(cmd.ExecuteScalar());
            }
            return id;
        }

        /// <summary>
        /// NOTES is cast directly, so a database null in that column throws instead of giving a
        /// null Notes.
        /// </summary>
        private BackupHistory GetFromRdr(OleDbDataReader rdr)
        {
            BackupHistory backupLog = new BackupHistory()
            {
                BhId = Convert.ToInt64(rdr["BH_ID"]),
                BaId = Convert.ToInt64(rdr["BA_ID"]),
                Notes = (string)rdr["NOTES"]
            };
            return backupLog;
        }
    }
}
