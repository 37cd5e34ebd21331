/*
 * Widens the Value column of sys_configs to varchar(4000) as the single step from database version
 * 2730 to 2731, then records 2731 as the new version. UpdateMethod opens its own OleDb connection
 * from ConnectionString, runs the statement and reports one step. Only after that connection is
 * disposed does it write the version.
 */
#region

using System;
using System.Data.OleDb;
using Syrenor.Zaldevex.Data.OleDb.ExtensionMethods;
using Syrenor.Zaldevex.Interfaces.Data;

#endregion

namespace Syrenor.Zaldevex.UserInterface.DatabaseUpdater.Modules
{
    public class Update2730To2731 : BaseUpdateModule
    {
        #region Constructors

        public Update2730To2731(ISysConfigRepository sysConfigRepository) : base(sysConfigRepository) { }

        #endregion

        #region Misc

        public override int VersionNoFrom
        {
            get { return 2730; }
        }

        public override string VersionNoTo
        {
            get { return "2731"; }
        }

        /// <summary>
        /// Kept equal to the number of OnStepExecuted calls in UpdateMethod, which is one here.
        /// </summary>
        public override int StepCount
        {
            get { return 1; }
        }

        #endregion

        #region BaseUpdateModule implementation

        /// <summary>
        /// Метод обновления структуры базы данных
        /// </summary>
        public override void UpdateMethod()
        {
            using (var connection = new OleDbConnection(ConnectionString))
            {
                connection.Open();

                string query;

                query = @"alter table sys_configs modify (Value varchar(4000))";
                using (var cmd = new OleDbCommand(query, connection))
                {
                    cmd.ExecuteNonQueryWithError();
                }
                OnStepExecuted(new EventArgs());
            }

            // Обновление реквизита версии БД
            UpdateDatabaseVersion(VersionNoTo);
        }

        #endregion
    }
}
