/*
 * Reads and writes rows of the CheckListRepeatPeriod table, running one command per call on the
 * connection given to the constructor. The read methods map each row through
 * GetCheckListRepeatPeriod. GetAll and GetAllActive both sort by RepeatPeriodCode and differ only
 * in GetAllActive leaving out rows whose DeletedInd is true. Insert and Update pass their audit
 * timestamps through GetDateTimeWithoutMilliseconds. Insert, Update and Delete all run through
 * ExecuteNonQueryErrorIfNoRows, and Delete removes the row outright rather than setting
 * DeletedInd.
 */
using System.Collections.Generic;
using Syrenor.Zaldevex.Data.OleDb.Base;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;
using Syrenor.Lib.Common.Extensions;

namespace Syrenor.Zaldevex.Data.OleDb
{
    public class CheckListRepeatPeriodRepository : BaseRepository, ICheckListRepeatPeriodRepository
    {
        public CheckListRepeatPeriodRepository(OleDbConnection connection)
            : base(connection)
        {
        }

        public IEnumerable<CheckListRepeatPeriod> GetAll()
        {
            var list = new List<CheckListRepeatPeriod>();
            const string sql = @"SELECT * FROM [CheckListRepeatPeriod] ORDER BY [RepeatPeriodCode];";
            using (var cmd = CreateOleDbCommand(sql))
            {
                var reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    list.Add(GetCheckListRepeatPeriod(reader));
                }
                reader.Close();
            }

            return list;
        }

        /// <summary>
        /// Soft-deleted periods stay readable through GetAll and Get only.
        /// </summary>
        public IEnumerable<CheckListRepeatPeriod> GetAllActive()
        {
            var list = new List<CheckListRepeatPeriod>();
            const string sql = @"SELECT * FROM [CheckListRepeatPeriod] WHERE [DeletedInd] = FALSE ORDER BY [RepeatPeriodCode];";
            using (var cmd = CreateOleDbCommand(sql))
            {
                var reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    list.Add(GetCheckListRepeatPeriod(reader));
                }
                reader.Close();
            }

            return list;
        }

        /// <summary>
        /// Returns null when no row has this code; only the first matching row is mapped.
        /// </summary>
        public CheckListRepeatPeriod Get(string repeatPeriodCode)
        {
            CheckListRepeatPeriod checkListRepeatPeriod = null;

            const string sql = @"SELECT * FROM [CheckListRepeatPeriod] WHERE RepeatPeriodCode = @RepeatPeriodCode;";
            using (var cmd = CreateOleDbCommand(sql))
            {
                cmd.Parameters.AddWithValue("@RepeatPeriodCode", repeatPeriodCode);
                var reader = cmd.ExecuteReader();
                if (reader.Read())
                {
                    checkListRepeatPeriod = GetCheckListRepeatPeriod(reader);
                }
                reader.Close();
            }
            return checkListRepeatPeriod;
        }

        /// <summary>
        /// Writes the creation audit fields only; LastUpdated and UpdatedBy are not in the column
        /// list and are not written.
        /// </summary>
        public void Insert(CheckListRepeatPeriod checkListRepeatPeriod)
        {
            const string sql = @"INSERT INTO [CheckListRepeatPeriod] (
	[RepeatPeriodCode],
	[Description],
	[DaysToAdd],
	[MonthsToAdd],
	[SortOrder],
	[DeletedInd],
	[DateCreated],
	[CreatedBy]
) VALUES (
	@RepeatPeriodCode,
	@Description,
	@DaysToAdd,
	@MonthsToAdd,
	@SortOrder,
	@DeletedInd,
	@DateCreated,
	@CreatedBy
);";
            using (var cmd = CreateOleDbCommand(sql))
            {
                // Parameters are added in the same order as their placeholders in the VALUES list;
                // OLE DB binds such placeholders by position, so both lists must be reordered
                // together.
                cmd.Parameters.AddWithValue("@RepeatPeriodCode", checkListRepeatPeriod.RepeatPeriodCode);
                cmd.Parameters.AddWithValue("@Description", checkListRepeatPeriod.Description);
                cmd.Parameters.AddWithValue("@DaysToAdd", checkListRepeatPeriod.DaysToAdd);
                cmd.Parameters.AddWithValue("@MonthsToAdd", checkListRepeatPeriod.MonthsToAdd);
                cmd.Parameters.AddWithValue("@SortOrder", checkListRepeatPeriod.SortOrder);
                cmd.Parameters.AddWithValue("@DeletedInd", checkListRepeatPeriod.DeletedInd);
                cmd.Parameters.AddWithValue("@DateCreated", checkListRepeatPeriod.DateCreated.GetDateTimeWithoutMilliseconds());
                cmd.Parameters.AddWithValue("@CreatedBy", checkListRepeatPeriod.CreatedBy);
                cmd.ExecuteNonQueryErrorIfNoRows();
            }
        }

        public void Update(CheckListRepeatPeriod checkListRepeatPeriod)
        {
            // RepeatPeriodCode is the key and is not changed; DateCreated and CreatedBy are not in
            // the SET list, so the values written by Insert stay.
            const string sql = @"UPDATE CheckListRepeatPeriod SET
	[Description] = @Description,
	[DaysToAdd] = @DaysToAdd,
	[MonthsToAdd] = @MonthsToAdd,
	[SortOrder] = @SortOrder,
	[DeletedInd] = @DeletedInd,
	[LastUpdated] = @LastUpdated,
	[UpdatedBy] = @UpdatedBy
WHERE [RepeatPeriodCode] = @RepeatPeriodCode;";
            using (var cmd = CreateOleDbCommand(sql))
            {
                cmd.Parameters.AddWithValue("@Description", checkListRepeatPeriod.Description);
                cmd.Parameters.AddWithValue("@DaysToAdd", checkListRepeatPeriod.DaysToAdd);
                cmd.Parameters.AddWithValue("@MonthsToAdd", checkListRepeatPeriod.MonthsToAdd);
                cmd.Parameters.AddWithValue("@SortOrder", checkListRepeatPeriod.SortOrder);
                cmd.Parameters.AddWithValue("@DeletedInd", checkListRepeatPeriod.DeletedInd);
                cmd.Parameters.AddWithValue("@LastUpdated", checkListRepeatPeriod.LastUpdated.GetDateTimeWithoutMilliseconds());
                cmd.Parameters.AddWithValue("@UpdatedBy", checkListRepeatPeriod.UpdatedBy);
                // Added last because @RepeatPeriodCode comes last in the statement, in the WHERE
                // clause; moving it earlier would shift every value by one position.
                cmd.Parameters.AddWithValue("@RepeatPeriodCode", checkListRepeatPeriod.RepeatPeriodCode);
                cmd.ExecuteNonQueryErrorIfNoRows();
            }
        }

        /// <summary>
        /// Removes the row itself; to hide a period while keeping it, call Update with DeletedInd
        /// set instead.
        /// </summary>
        public void Delete(string repeatPeriodCode)
        {
            const string sql = @"DELETE FROM [CheckListRepeatPeriod] WHERE RepeatPeriodCode = @RepeatPeriodCode;";
            using (var cmd = CreateOleDbCommand(sql))
            {
                cmd.Parameters.AddWithValue("@RepeatPeriodCode", repeatPeriodCode);
                cmd.ExecuteNonQueryErrorIfNoRows();
            }
        }

        /// <summary>
        /// RepeatPeriodCode, DaysToAdd, MonthsToAdd, DeletedInd, DateCreated and CreatedBy are hard
        /// casts, so DBNull in any of them throws InvalidCastException. The 'as' casts give null
        /// for DBNull and also for a value of another type, so a SortOrder read as Int32 rather
        /// than Int16 would be null.
        /// </summary>
        private CheckListRepeatPeriod GetCheckListRepeatPeriod(OleDbDataReader reader)
        {
            var checkListRepeatPeriod = new CheckListRepeatPeriod
            {
                RepeatPeriodCode = (string) reader["RepeatPeriodCode"],
                Description = (reader["Description"] as string),
                DaysToAdd = (int) reader["DaysToAdd"],
                MonthsToAdd = (int) reader["MonthsToAdd"],
                SortOrder = (reader["SortOrder"] as short?),
                DeletedInd = (bool) reader["DeletedInd"],
                DateCreated = (System.DateTime) reader["DateCreated"],
                CreatedBy = (string) reader["CreatedBy"],
                LastUpdated = (reader["LastUpdated"] as System.DateTime?),
                UpdatedBy = (reader["UpdatedBy"] as string)
            };
            return checkListRepeatPeriod;
        }
    }
}
