/*
 * Moves the database from 2811 to V4.28.12 by changing the image-key column of the Intake,
 * HormoneReplacementTherapy and Blood tables to a nullable UNIQUEIDENTIFIER, then records the new
 * version.
 */
using Syrenor.Zaldevex.Data.OleDb.ExtensionMethods;
using Syrenor.Zaldevex.Interfaces.Data;
using System;
using System.Data.OleDb;

namespace Syrenor.Zaldevex.UserInterface.DatabaseUpdater.Modules
{
    public class Update2811To2812 : BaseUpdateModule
    {
        public Update2811To2812(ISysConfigRepository sysConfigRepository) : base(sysConfigRepository)
        {
        }

        public override int VersionNoFrom => 2811;
        public override string VersionNoTo => "V4.28.12";
        public override int StepCount => 1;

        public override void UpdateMethod()
        {
            using var sqlConnection = new OleDbConnection(ConnectionString);

            #region "AA-BA Version 4.28.12"
            sqlConnection.Open();

            foreach (var generic in new[] { "Intake", "HormoneReplacementTherapy", "Blood" })
            {
                // The table name fills both {0} slots, so Blood yields ALTER TABLE Blood ALTER
                // COLUMN BloodImageKey UNIQUEIDENTIFIER NULL; names come only from the fixed array
                // above.
                using (var command = new OleDbCommand(string.Format("ALTER TABLE {0} ALTER COLUMN {0}ImageKey UNIQUEIDENTIFIER NULL", generic), sqlConnection))
                {
                    command.ExecuteNonQueryWithError();
                }
            }
            // A single step covers all three tables, matching StepCount of 1.
            OnStepExecuted(new EventArgs());
            #endregion

            UpdateDatabaseVersion(VersionNoTo);
        }
    }
}
