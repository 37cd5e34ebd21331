/*
 * Moves the database schema from version 2901 to 2910 over one OleDb connection. It adds a MEMO
 * column to SysConfig and creates the Task, SampleGroup, Equipement, SampleGroupDataExport,
 * MethodOffline and Component2MethodOffline tables, then writes 2910 into SysConfig.DbVersion. The
 * statements sit in two arrays that differ only in which extension method runs them:
 * ExecuteNonQueryNoError for the first and ExecuteNonQueryWithError for the second. Each statement
 * raises OnStepExecuted once for the progress bar. Once the connection is disposed,
 * UpdateDatabaseVersion is called with VersionNoTo.
 */
using DevExpress.XtraEditors;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.UserInterface.Properties;
using System;
using System.Data.OleDb;
using Syrenor.Zaldevex.Data.OleDb.ExtensionMethods;

namespace Syrenor.Zaldevex.UserInterface.DatabaseUpdater.Modules
{
    public class Update2901To2910 : BaseUpdateModule
    {
        public Update2901To2910(ISysConfigRepository sysConfigRepository) : base(sysConfigRepository) { }

        public override int VersionNoFrom
        {
            get
            {
                return 2901;
            }
        }

        /// <summary>
        /// The 2910 returned here is the VersionNoFrom of Update2910To2912, so the modules link
        /// into a chain by these two values.
        /// </summary>
        public override string VersionNoTo
        {
            get
            {
                return "2910";
            }
        }

        public override int StepCount
        {
            get
            {
                return 12; // increment value if one or more SQL statements are added to the method "UpdateMethod()"
            }
        }

        public override void UpdateMethod()
        {
            // The connection is opened once and shared by every command below, and the using block
            // closes it before UpdateDatabaseVersion runs.
            using (OleDbConnection dbConn = new OleDbConnection(ConnectionString))
            {
                dbConn.Open();

                // Each entry is executed as a single command, since adjacent literals are
                // concatenated into one CREATE TABLE statement. Task keeps SampleGroupId and
                // EquipementId as plain INT columns, with no foreign key constraints declared.
                string[] sqlsNoError =
                {
                    "ALTER TABLE SysConfig ADD SampleTreatingProcedure MEMO;",

                    "CREATE TABLE Task " +
                    "(" +
                    "Id COUNTER CONSTRAINT PrimaryKey PRIMARY KEY, " +
                    "DateOfPlanning DATETIME NOT NULL, " +
                    "SampleGroupId INT NOT NULL, " +
                    "EquipementId INT NOT NULL, " +
                    "PuttingIntoService DATETIME, " +
                    "BeginMeasurement DATETIME, " +
                    "InLaboratory YESNO " +
                    ");",

                    "CREATE TABLE SampleGroup " +
                    "(" +
                    "Id COUNTER CONSTRAINT PrimaryKey PRIMARY KEY, " +
                    "SampleNo TEXT(50) NOT NULL, " +
                    "Arrival DATETIME NOT NULL, " +
                    "Incorporation DATETIME NOT NULL, " +
                    "ApplicationDate DATETIME NOT NULL, " +
                    "DefaultMethodId INT NOT NULL, " +
                    "CustomerId INT, " +
                    "RecipeId INT, " +
                    "SampleTreatingProcedure MEMO " +
                    ");",

                    "CREATE TABLE Equipement " +
                    "(" +
                    "Id COUNTER CONSTRAINT PrimaryKey PRIMARY KEY, " +
                    "Name TEXT(255) NOT NULL, " +
                    "Description MEMO " +
                    ");"
                };

                // Array order is execution order, and OnStepExecuted follows each statement, so
                // this loop raises four steps.
                foreach (string sqlNoError in sqlsNoError)
                {
                    using (OleDbCommand dbCmd = new OleDbCommand(sqlNoError, dbConn))
                    {
                        dbCmd.ExecuteNonQueryNoError();
                    }

                    // increment progress bar
                    OnStepExecuted(new EventArgs());
                }

                // The last entry stamps DbVersion 2910 on the SysConfig row with Id 1, and it runs
                // only after the three table creations before it.
                string[] sqlsError =
                {
                    "CREATE TABLE SampleGroupDataExport (" +
                    "Id COUNTER CONSTRAINT PrimaryKey PRIMARY KEY, " +
                    "SampleGroupId INT NOT NULL, " +
                    "SampleNo VARCHAR(255) NOT NULL, " +
                    "MethName VARCHAR(255), " +
                    "Component VARCHAR(255), " +
                    "Value VARCHAR(255), " +
                    "ValueUnit VARCHAR(255), " +
                    "Created DATETIME NOT NULL " +
                    ");",

                    "CREATE TABLE MethodOffline " +
                    "(" +
                    "Id COUNTER CONSTRAINT PrimaryKey PRIMARY KEY, " +
                    "MeasMethId INT NOT NULL, " +
                    "SaveDate DATETIME NOT NULL " +
                    ");",

                    "CREATE TABLE Component2MethodOffline " +
                    "(" +
                    "Id COUNTER CONSTRAINT PrimaryKey PRIMARY KEY, " +
                    "Component2MethodId INT NOT NULL, " +
                    "MethodOfflineId INT NOT NULL" +
                    ");",

                    "UPDATE SysConfig SET DbVersion = 2910 WHERE (Id = 1);"
                };

                foreach (string sqlError in sqlsError)
                {
                    using (OleDbCommand dbCmd = new OleDbCommand(sqlError, dbConn))
                    {
                        dbCmd.ExecuteNonQueryWithError();
                    }

                    // increment progress bar
                    OnStepExecuted(new EventArgs());
                }
            }

            // Runs after the using block, so the connection above is already closed by this point.
            UpdateDatabaseVersion(VersionNoTo);
        }
    }
}
