/*
 * Upgrades the schema from 2810 to V4.28.11 on a single connection, in four progress steps that
 * match StepCount. It inserts measurement group 501, sets the group and location on activity 4319
 * measurements whose location is null, and then inserts groups 502 to 506. It then clears the
 * location on activity 4319 rows whose activity value differs from one given text. The version is
 * recorded only after all four steps.
 */
using Syrenor.Zaldevex.Common;
using Syrenor.Zaldevex.Data.OleDb.ExtensionMethods;
using Syrenor.Zaldevex.Interfaces.Data;
using System;
using System.Data.OleDb;

namespace Syrenor.Zaldevex.UserInterface.DatabaseUpdater.Modules
{
    /// <summary>
    /// Upgrades a database at version 2810 to V4.28.11. It adds measurement groups 501 to 506 and
    /// sets group and location values for activity 4319.
    /// </summary>
    public class Update2810To2811 : BaseUpdateModule
    {
        public Update2810To2811(ISysConfigRepository sysConfigRepository) : base(sysConfigRepository)
        {
        }

        public override int VersionNoFrom => 2810;
        public override string VersionNoTo => "V4.28.11";
        public override int StepCount => 4;

        public override void UpdateMethod()
        {
            using var sqlConnection = new OleDbConnection(ConnectionString);

            #region "AA-BA Version 4.28.11"
            sqlConnection.Open();
            // The ? markers bind in the order the parameters are added, so "501" goes to the ID
            // column and "Peripheral" to the description.
            using (var command = new OleDbCommand("INSERT INTO " + Constants.DB_TABLE_MEASUREMENT_GROUP + " ( " + Constants.DB_FIELD_MEASUREMENT_GROUP_ID + ", " + Constants.DB_FIELD_MEASUREMENT_GROUP_DESCRIPTION + ") VALUES ( ? , ?)", sqlConnection) { Parameters = { { "@ID", "501" }, { "@Description", "Peripheral" } } }) { command.ExecuteNonQueryWithError(); }
            OnStepExecuted(new EventArgs());

            {
                // This statement and the next match the same rows, so whichever runs last decides
                // the group. Here that is "Peripheral".
                using (var command = new OleDbCommand("UPDATE Measurement SET Measurement.MeasurementGroup = \"Maximum\" WHERE (((Measurement.MeasurementEquipmentActivityID)=4319)) AND (Measurement.MeasurementLocation Is Null);", sqlConnection))
                {
                    command.ExecuteNonQueryNoError();
                }

                // Setting MeasurementLocation here means these rows stop matching Is Null, so
                // running this pair again leaves them unchanged.
                using (var command = new OleDbCommand("UPDATE Measurement SET Measurement.MeasurementGroup = \"Peripheral\", Measurement.MeasurementLocation = \"Interstitiella\" WHERE (((Measurement.MeasurementEquipmentActivityID)=4319)) AND (Measurement.MeasurementLocation Is Null);", sqlConnection))
                {
                    command.ExecuteNonQueryWithError();
                }
                OnStepExecuted(new EventArgs());

                // All five groups are described "Central", and the five inserts together count as
                // one step.
                foreach (var groupID in new[] { "502", "503", "504", "505", "506" })
                {
                    using (var command = new OleDbCommand("INSERT INTO " + Constants.DB_TABLE_MEASUREMENT_GROUP + " ( " + Constants.DB_FIELD_MEASUREMENT_GROUP_ID + ", " + Constants.DB_FIELD_MEASUREMENT_GROUP_DESCRIPTION + ") VALUES ( ? , ?)", sqlConnection))
                    {
                        command.Parameters.AddWithValue("@ID", groupID);
                        command.Parameters.AddWithValue("@Description", "Central");
                        command.ExecuteNonQueryWithError();
                    }
                }
                OnStepExecuted(new EventArgs());

                {
                    // Clears the location on activity 4319 rows unless the activity value is
                    // exactly 'no interstitiell CGM-sensor'. Rows whose value is NULL do not match
                    // <> and keep their location.
                    using (var command = new OleDbCommand("UPDATE Measurement SET Measurement.MeasurementLocation = null WHERE (((Measurement.MeasurementEquipmentActivityValue)<>'no interstitiell CGM-sensor')) AND ((Measurement.MeasurementEquipmentActivityID)=4319);", sqlConnection))
                    {
                        command.ExecuteNonQueryWithError();
                    }
                }
                // This runs after the step that set the location to "Interstitiella", so rows
                // given that location earlier lose it again here when their activity value
                // differs.
                OnStepExecuted(new EventArgs());
            }
            #endregion
            // The version is recorded only when no exception escaped the steps above.
            UpdateDatabaseVersion(VersionNoTo);
        }
    }
}
