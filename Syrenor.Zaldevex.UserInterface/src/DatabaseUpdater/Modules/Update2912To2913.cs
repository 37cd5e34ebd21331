/*
 * Moves the database from 2912 to 2913. It makes SampleGroup.ApplicationDate NOT NULL, creates
 * SampleGroupOffline, adds a YESNO Deleted column to SampleGroup, and adds Deleted,
 * DeletedOnDesktop, ConnectedTaskId and Note to Task. Before those columns are added, the code
 * reads szOn from Ce_Table_Info for the table concerned, and it drops the existing Deleted column
 * only when that value is not the string "1". Every block uses the one open connection and is
 * followed by OnStepExecuted. The module ends by writing 2913 into SysConfig and calling
 * UpdateDatabaseVersion.
 */
using DevExpress.XtraEditors;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.UserInterface.Properties;
using System;
using System.Data.OleDb;
using Syrenor.Zaldevex.Data.OleDb.ExtensionMethods;

namespace Syrenor.Zaldevex.UserInterface.DatabaseUpdater.Modules
{
    public class Update2912To2913 : BaseUpdateModule
    {
        public Update2912To2913(ISysConfigRepository sysConfigRepository) : base(sysConfigRepository) { }

        public override int VersionNoFrom
        {
            get
            {
                return 2912;
            }
        }

        public override string VersionNoTo
        {
            get
            {
                return "2913";
            }
        }

        public override int StepCount
        {
            get
            {
                return 9; // increment value if one or more SQL statements are added to the method "UpdateMethod()"
            }
        }

        public override void UpdateMethod()
        {
            using (OleDbConnection dbConn = new OleDbConnection(ConnectionString))
            {
                dbConn.Open();

                // Runs before the ALTER below that makes ApplicationDate NOT NULL, and it touches
                // only rows whose ApplicationDate IS NULL.
                string sqlError =
                    "UPDATE SampleGroup SET ApplicationDate = CDate(ApplicationDate) WHERE (ApplicationDate IS NULL);"
                    ;

                using (OleDbCommand dbCmd = new OleDbCommand(sqlError, dbConn))
                {
                    dbCmd.ExecuteNonQueryWithError();
                }

                // increment progress bar
                OnStepExecuted(new EventArgs());


                // ALTER COLUMN restates the DATETIME type together with the NOT NULL constraint.
                sqlError =
                    "ALTER TABLE SampleGroup ALTER COLUMN ApplicationDate DATETIME NOT NULL;"
                    ;

                using (OleDbCommand dbCmd = new OleDbCommand(sqlError, dbConn))
                {
                    dbCmd.ExecuteNonQueryWithError();
                }

                // increment progress bar
                OnStepExecuted(new EventArgs());


                // In SampleGroupOffline, the Deleted flag is declared YESNO NOT NULL from the
                // start, unlike the Deleted column added to SampleGroup below.
                sqlError =

                "CREATE TABLE SampleGroupOffline " +
                "(Id COUNTER CONSTRAINT PrimaryKey PRIMARY KEY, SampleNo TEXT(50) NOT NULL, ApplicationDate DATETIME NOT NULL, Deleted YESNO NOT NULL);"
                ;

                using (OleDbCommand dbCmd = new OleDbCommand(sqlError, dbConn))
                {
                    dbCmd.ExecuteNonQueryWithError();
                }

                // increment progress bar
                OnStepExecuted(new EventArgs());


                // szOn is compared as a string. If no Ce_Table_Info row matches, ExecuteScalar
                // returns null, null differs from "1", and the drop runs. The name is upper-cased
                // with UCase on the database side, so the parameter is passed as SAMPLEGROUP.
                using (OleDbCommand dbCmd = new OleDbCommand(@"SELECT szOn FROM Ce_Table_Info WHERE UCase(szName) = ?", dbConn))
                {
                    dbCmd.Parameters.AddWithValue(@"?", @"SAMPLEGROUP");

                    if ((string)dbCmd.ExecuteScalar() != @"1")
                    {
                        sqlError =
                            "ALTER TABLE SampleGroup DROP COLUMN Deleted;";

                        using (OleDbCommand dbCmdDel = new OleDbCommand(sqlError, dbConn))
                        {
                            dbCmdDel.ExecuteNonQueryWithError();
                        }
                    }
                }

                // increment progress bar
                OnStepExecuted(new EventArgs());


                // Runs whether or not the conditional drop above took place.
                sqlError =
                    "ALTER TABLE SampleGroup ADD COLUMN Deleted YESNO;"
                    ;

                using (OleDbCommand dbCmd = new OleDbCommand(sqlError, dbConn))
                {
                    dbCmd.ExecuteNonQueryWithError();
                }

                // increment progress bar
                OnStepExecuted(new EventArgs());


                // Same szOn check as for SampleGroup, here applied to Task with the parameter
                // TASK.
                using (OleDbCommand dbCmd = new OleDbCommand(@"SELECT szOn FROM Ce_Table_Info WHERE UCase(szName) = ?", dbConn))
                {
                    dbCmd.Parameters.AddWithValue(@"?", @"TASK");

                    if ((string)dbCmd.ExecuteScalar() != @"1")
                    {
                        sqlError =
                            "ALTER TABLE Task DROP COLUMN Deleted;";

                        using (OleDbCommand dbCmdDel = new OleDbCommand(sqlError, dbConn))
                        {
                            dbCmdDel.ExecuteNonQueryWithError();
                        }
                    }
                }

                // increment progress bar
                OnStepExecuted(new EventArgs());


                // Only the column definitions are listed, and each is appended to ALTER TABLE Task
                // ADD COLUMN. For example, "Note TEXT(255);" becomes "ALTER TABLE Task ADD COLUMN
                // Note TEXT(255);".
                string[] sqlsError =
                {
                    "Deleted TINYINT;",
                    "DeletedOnDesktop YESNO;",
                    "ConnectedTaskId INT;",
                    "Note TEXT(255);"
                };

                // All four columns share a single OnStepExecuted, raised after the loop.
                foreach (string sql in sqlsError)
                {
                    string sqlQuery = "ALTER TABLE Task ADD COLUMN " + sql;

                    using (OleDbCommand dbCmd = new OleDbCommand(sqlQuery, dbConn))
                    {
                        dbCmd.ExecuteNonQueryNoError();
                    }
                }

                // increment progress bar
                OnStepExecuted(new EventArgs());

                // The version is set once every change above is made.
                sqlError =
                    "UPDATE SysConfig SET DbVersion = 2913 WHERE (Id = 1);"
                    ;

                using (OleDbCommand dbCmd = new OleDbCommand(sqlError, dbConn))
                {
                    dbCmd.ExecuteNonQueryWithError();
                }

                // increment progress bar
                OnStepExecuted(new EventArgs());
            }

            // Called after the connection is disposed, in addition to the DbVersion UPDATE above.
            UpdateDatabaseVersion(VersionNoTo);
        }
    }
}
