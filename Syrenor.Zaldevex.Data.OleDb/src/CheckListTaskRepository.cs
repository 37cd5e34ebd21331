/*
 * Reads and writes checklist task rows in tblCheckListTask over the OleDbConnection handed to the
 * base repository. The three read methods run a SELECT that left-joins vwUser on ActionedBy =
 * UserName. Each of them passes every row it reads through CreateTaskViewModel, so they all return
 * the same view-model shape. Insert and Update take the plain CheckListTask model instead.
 * Parameters are added in the order their placeholders appear in the SQL, because OLE DB binds
 * them by position and not by name. Insert reads back the new key by running the identity query on
 * the same command right after the row is written.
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
    public class CheckListTaskRepository : BaseRepository, ICheckListTaskRepository
    {
        public CheckListTaskRepository(OleDbConnection connection) : base(connection)
        {
        }

        public IEnumerable<CheckListTaskViewModel> GetAll()
        {
            var tasks = new List<CheckListTaskViewModel>();

            // Returns every task, complete or not, sorted first by the Complete flag and then by
            // ActionedDate. The LEFT JOIN keeps tasks whose ActionedBy matches no user and leaves
            // the user columns null for them.
            using (var cmd = CreateOleDbCommand(@"SELECT * FROM tblCheckListTask vw LEFT JOIN vwUser u ON vw.ActionedBy = u.UserName ORDER BY Complete ASC, ActionedDate"))
            using (var rdr = cmd.ExecuteReader())
            {
                while (rdr.Read())
                {
                    tasks.Add(CreateTaskViewModel(rdr));
                }
                rdr.Close();
            }

            return tasks;
        }

        public IEnumerable<CheckListTaskViewModel> GetAllActive()
        {
            var tasks = new List<CheckListTaskViewModel>();

            // Rows whose Complete is NULL also drop out, because NULL <> TRUE is not true in SQL.
            using (var cmd = CreateOleDbCommand(@"SELECT * FROM tblCheckListTask vw LEFT JOIN vwUser u ON vw.ActionedBy = u.UserName WHERE COMPLETE <> TRUE ORDER BY ActionedDate"))
            using (var rdr = cmd.ExecuteReader())
            {
                while (rdr.Read())
                {
                    tasks.Add(CreateTaskViewModel(rdr));
                }
                rdr.Close();
            }

            return tasks;
        }

        /// <summary>
        /// Returns null when no row has the given id; only the first row read is mapped.
        /// </summary>
        public CheckListTaskViewModel Get(long checkListTaskId)
        {
            CheckListTaskViewModel task = null;

            using (var cmd = CreateOleDbCommand(@"SELECT * FROM tblCheckListTask vw LEFT JOIN vwUser u ON vw.ActionedBy = u.UserName WHERE CheckListTaskId = @CheckListTaskId"))
            {
                cmd.Parameters.AddWithValue("@CheckListTaskId", checkListTaskId);

                using (var rdr = cmd.ExecuteReader())
                {
                    if (rdr.Read())
                    {
                        task = this.CreateTaskViewModel(rdr);
                    }
                    rdr.Close();
                }
            }

            return task;
        }

        /// <summary>
        /// Null or empty-string optional fields are stored as DBNull, so an empty FormName,
        /// ActionedBy or KeyValue reads back as null rather than as an empty string. Only the
        /// creation audit columns are written here; LastUpdated and UpdatedBy are left to Update.
        /// </summary>
        public long Insert(CheckListTask task)
        {
            long newPk;

            using (var cmd = CreateOleDbCommand(
                "INSERT INTO tblCheckListTask (Description, FormName, Role, RepeatPeriodCode, Gdpr, Complete, DueDate, ActionedDate, ActionedBy, " +
                "OriginalTaskId, DateCreated, CreatedBy, KeyValue) " +
                "VALUES (@Description, @FormName, @Role, @RepeatPeriodCode, @Gdpr, @Complete, @DueDate, @ActionedDate, @ActionedBy, @OriginalTaskId, " +
                "@DateCreated, @CreatedBy, @KeyValue)"))
            {
                cmd.Parameters.AddWithValue("@Description", task.Description);
                cmd.Parameters.AddWithValue("@FormName", string.IsNullOrEmpty(task.FormName) ? (object)DBNull.Value : task.FormName);
                cmd.Parameters.AddWithValue("@Role", task.Role);
                cmd.Parameters.AddWithValue("@RepeatPeriodCode", task.RepeatPeriodCode);
                cmd.Parameters.AddWithValue("@Gdpr", task.Gdpr);
                cmd.Parameters.AddWithValue("@Complete", task.Complete);
                cmd.Parameters.AddWithValue("@DueDate", task.DueDate == null ? DBNull.Value : (object)task.DueDate);
                cmd.Parameters.AddWithValue("@ActionedDate", task.ActionedDate == null ? DBNull.Value : (object)task.ActionedDate);
                cmd.Parameters.AddWithValue("@ActionedBy", string.IsNullOrEmpty(task.ActionedBy) ? (object)DBNull.Value : task.ActionedBy);
                cmd.Parameters.AddWithValue("@OriginalTaskId", task.OriginalTaskId == null ? (object)DBNull.Value : task.OriginalTaskId);
                cmd.Parameters.AddWithValue("@DateCreated", task.DateCreated.GetDateTimeWithoutMilliseconds());
                cmd.Parameters.AddWithValue("@CreatedBy", task.CreatedBy);
                cmd.Parameters.AddWithValue("@KeyValue", string.IsNullOrEmpty(task.KeyValue) ? (object)DBNull.Value : task.KeyValue);

                cmd.ExecuteNonQueryErrorIfNoRows();

                // @@IDENTITY is scoped to the connection, so it is read on the same command and
                // connection straight after the insert; another insert on this connection in
                // between would change the value returned. The scalar is turned into text and
                // parsed, so an int result such as 42 becomes the long 42.
                cmd.CommandText = "SELECT @@IDENTITY";
                newPk = long.Parse(cmd.ExecuteScalar().ToString());
            }

            return newPk;
        }

        /// <summary>
        /// Overwrites every editable column of the row matching CheckListTaskId and stamps
        /// LastUpdated and UpdatedBy. DateCreated and CreatedBy are not in the SET list, so they
        /// keep their inserted values.
        /// </summary>
        public void Update(CheckListTask task)
        {
            using (var cmd = CreateOleDbCommand(
                "UPDATE tblCheckListTask SET Description = @Description, FormName = @FormName, Role = @Role, RepeatPeriodCode = @RepeatPeriodCode, "+
                "Gdpr = @Gdpr, Complete = @Complete, DueDate = @DueDate, ActionedDate = @ActionedDate, ActionedBy = @ActionedBy, OriginalTaskId = @OriginalTaskId, "
                + "LastUpdated = @LastUpdated, UpdatedBy = @UpdatedBy, KeyValue = @KeyValue WHERE CheckListTaskId = @CheckListTaskId"))
            {
                cmd.Parameters.AddWithValue("@Description", task.Description);
                cmd.Parameters.AddWithValue("@FormName", string.IsNullOrEmpty(task.FormName) ? (object)DBNull.Value : task.FormName);
                cmd.Parameters.AddWithValue("@Role", task.Role);
                cmd.Parameters.AddWithValue("@RepeatPeriodCode", task.RepeatPeriodCode);
                cmd.Parameters.AddWithValue("@Gdpr", task.Gdpr);
                cmd.Parameters.AddWithValue("@Complete", task.Complete);
                cmd.Parameters.AddWithValue("@DueDate", task.DueDate == null ? DBNull.Value : (object)task.DueDate);
                cmd.Parameters.AddWithValue("@ActionedDate", task.ActionedDate == null ? DBNull.Value : (object)task.ActionedDate);
                cmd.Parameters.AddWithValue("@ActionedBy", string.IsNullOrEmpty(task.ActionedBy) ? (object)DBNull.Value : task.ActionedBy);
                cmd.Parameters.AddWithValue("@OriginalTaskId", task.OriginalTaskId == null ? (object)DBNull.Value : task.OriginalTaskId);
                cmd.Parameters.AddWithValue("@LastUpdated", task.LastUpdated.GetDateTimeWithoutMilliseconds());
                cmd.Parameters.AddWithValue("@UpdatedBy", task.UpdatedBy);
                cmd.Parameters.AddWithValue("@KeyValue", string.IsNullOrEmpty(task.KeyValue) ? (object)DBNull.Value : task.KeyValue);
                // Added last because @CheckListTaskId is the final placeholder, in the WHERE
                // clause.
                cmd.Parameters.AddWithValue("@CheckListTaskId", task.CheckListTaskId);

                cmd.ExecuteNonQueryErrorIfNoRows();
            }
        }

        public void Delete(long checkListTaskId)
        {
            using (var cmd = CreateOleDbCommand(
                "DELETE FROM tblCheckListTask WHERE CheckListTaskId = @CheckListTaskId"))
            {
                cmd.Parameters.AddWithValue("@CheckListTaskId", checkListTaskId);

                // Plain ExecuteNonQuery does not check the affected-row count, so deleting an id
                // that does not exist returns normally.
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Maps one joined row. DBNull in a nullable column becomes null through the as casts.
        /// Gdpr, Complete, DateCreated and CreatedBy use hard casts and throw InvalidCastException
        /// if the column holds DBNull. A missing OriginalTaskId comes back as 0, not null.
        /// LastActionedBy is taken from the ActionedName column, which is null when the left join
        /// found no user.
        /// </summary>
        private CheckListTaskViewModel CreateTaskViewModel(OleDbDataReader rdr)
        {
            var task = new CheckListTaskViewModel
            {
                CheckListTaskId = Convert.ToInt64(rdr["CheckListTaskId"]),
                Description = rdr["Description"] as string,
                FormName = rdr["FormName"] as string,
                Role = rdr["Role"] as string,
                RepeatPeriodCode = rdr["RepeatPeriodCode"] as string,
                Gdpr = (bool)rdr["Gdpr"],
                Complete = (bool)rdr["Complete"],
                DueDate = rdr["DueDate"] as DateTime?,
                ActionedDate = rdr["ActionedDate"] as DateTime?,
                ActionedBy = rdr["ActionedBy"] as string,
                OriginalTaskId = rdr["OriginalTaskId"] == DBNull.Value ? 0 : Convert.ToInt64(rdr["OriginalTaskId"]),
                LastActionedDate = rdr["LastActionedDate"] as DateTime?,
                LastActionedBy = rdr["ActionedName"] as string,
                DateCreated = (DateTime)rdr["DateCreated"],
                CreatedBy = (string)rdr["CreatedBy"],
                LastUpdated = rdr["LastUpdated"] as DateTime?,
                UpdatedBy = rdr["UpdatedBy"] as string,
                KeyValue = rdr["KeyValue"] as string,
            };
            return task;
        }
    }
}
