/*
 * Moves the database from 2940 to 2950. It drops the v_DesktopApp and v_DesktopApp_STANDARD views
 * and the MethodTest and TestComponent2Method tables, then retypes SysConfig.Modified to DATETIME
 * and stamps it with the current time. It also sets SysConfig.Userid to Admin and passes the
 * dropped object names, plus dbo_MethodTest_InsUpd, to GrantMissingPermissions. Every statement
 * runs through ExecuteNonQueryNoError on one connection, and the seven OnStepExecuted calls match
 * StepCount. UpdateDatabaseVersion follows once the connection is closed.
 */
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.UserInterface.Properties;
using Syrenor.Lib.Common.Extensions;
using System;
using System.Data.OleDb;
using Syrenor.Zaldevex.Data.OleDb.ExtensionMethods;

namespace Syrenor.Zaldevex.UserInterface.DatabaseUpdater.Modules
{
    public class Update2940To2950 : BaseUpdateModule
    {
        public Update2940To2950(ISysConfigRepository sysConfigRepository) : base(sysConfigRepository) { }

        public override int VersionNoFrom
        {
            get
            {
                return 2940;
            }
        }

        public override string VersionNoTo
        {
            get
            {
                return "2950";
            }
        }

        public override int StepCount
        {
            get
            {
                return 7; // increment value if one or more SQL statements are added to the method "UpdateMethod()"
            }
        }

        public override void UpdateMethod()
        {
            using (OleDbConnection dbConn = new OleDbConnection(ConnectionString))
            {
                dbConn.Open();

                string[] sqlsNoError =
                {
                    "DROP VIEW v_DesktopApp;",

                    "DROP VIEW v_DesktopApp_STANDARD;",

                    "DROP TABLE MethodTest;",

                    "DROP TABLE TestComponent2Method"
                };

                // One progress step per drop, four in all.
                foreach (string sqlNoError in sqlsNoError)
                {
                    using (OleDbCommand dbCmd = new OleDbCommand(sqlNoError, dbConn))
                    {
                        dbCmd.ExecuteNonQueryNoError();
                    }

                    // increment progress bar
                    OnStepExecuted(new EventArgs());
                }

                // The retype comes before the UPDATE below, so the parameter is stored into a
                // DATETIME column. The two statements share one progress step.
                string sqlAlter =
                    "ALTER TABLE SysConfig ALTER COLUMN Modified DATETIME;";

                using (OleDbCommand dbCmd = new OleDbCommand(sqlAlter, dbConn))
                {
                    dbCmd.ExecuteNonQueryNoError();
                }

                // There is no WHERE clause, so every SysConfig row gets the same timestamp, taken
                // from DateTime.Now through GetDateTimeWithoutMilliseconds.
                using (OleDbCommand dbCmd = new OleDbCommand(@"UPDATE SysConfig SET Modified = ?", dbConn))
                {
                    dbCmd.Parameters.AddWithValue(@"?", DateTime.Now.GetDateTimeWithoutMilliseconds());

                    dbCmd.ExecuteNonQueryNoError();
                }

                // increment progress bar
                OnStepExecuted(new EventArgs());

                // Also unfiltered, so every SysConfig row gets Userid 'Admin'.
                using (OleDbCommand dbCmd = new OleDbCommand("UPDATE SysConfig SET Userid = 'Admin'", dbConn))
                {
                    dbCmd.ExecuteNonQueryNoError();
                }

                // increment progress bar
                OnStepExecuted(new EventArgs());

                // Receives the open connection, so this call has to stay inside the using block.
                GrantMissingPermissions(new[] {
                    @"v_DesktopApp",
                    @"v_DesktopApp_STANDARD",
                    @"MethodTest",
                    @"TestComponent2Method",
                    @"dbo_MethodTest_InsUpd"
                }, dbConn);

                // increment progress bar
                OnStepExecuted(new EventArgs());
            }

            UpdateDatabaseVersion(VersionNoTo);
        }
    }
}
