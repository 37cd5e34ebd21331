/*
 * Rebuilds the Task table to move the database from 2910 to 2912. It drops Task through
 * ExecuteNonQueryNoError and then recreates it through ExecuteNonQueryWithError with the same
 * columns, except that EquipementId becomes EquipmentId. Dropping the table discards any rows Task
 * held. Each of the two statements raises OnStepExecuted, which matches the StepCount of 2, and
 * UpdateDatabaseVersion runs once the connection is closed.
 */
using DevExpress.XtraEditors;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.UserInterface.Properties;
using System;
using System.Data.OleDb;
using Syrenor.Zaldevex.Data.OleDb.ExtensionMethods;

namespace Syrenor.Zaldevex.UserInterface.DatabaseUpdater.Modules
{
    public class Update2910To2912 : BaseUpdateModule
    {
        public Update2910To2912(ISysConfigRepository sysConfigRepository) : base(sysConfigRepository) { }

        public override int VersionNoFrom
        {
            get
            {
                return 2910;
            }
        }

        public override string VersionNoTo
        {
            get
            {
                return "2912";
            }
        }

        public override int StepCount
        {
            get
            {
                return 2; // increment value if one or more SQL statements are added to the method "UpdateMethod()"
            }
        }

        public override void UpdateMethod()
        {
            using (OleDbConnection dbConn = new OleDbConnection(ConnectionString))
            {
                dbConn.Open();

                // The drop has to come first, because a CREATE TABLE Task against an existing Task
                // table would fail.
                string sqlNoError =
                    "DROP TABLE Task;";

                using (OleDbCommand dbCmd = new OleDbCommand(sqlNoError, dbConn))
                {
                    dbCmd.ExecuteNonQueryNoError();
                }

                // increment progress bar
                OnStepExecuted(new EventArgs());

                // The column list matches the earlier Task definition apart from the EquipmentId
                // spelling, and the Id counter starts over in the new table.
                string sqlError =

                    "CREATE TABLE Task " +
                    "(" +
                    "Id COUNTER CONSTRAINT PrimaryKey PRIMARY KEY, " +
                    "DateOfPlanning DATETIME NOT NULL, " +
                    "SampleGroupId INT NOT NULL, " +
                    "EquipmentId INT NOT NULL, " +
                    "PuttingIntoService DATETIME, " +
                    "BeginMeasurement DATETIME, " +
                    "InLaboratory YESNO " +
                    ");";

                using (OleDbCommand dbCmd = new OleDbCommand(sqlError, dbConn))
                {
                    dbCmd.ExecuteNonQueryWithError();
                }

                // increment progress bar
                OnStepExecuted(new EventArgs());
            }

            UpdateDatabaseVersion(VersionNoTo);
        }
    }
}
