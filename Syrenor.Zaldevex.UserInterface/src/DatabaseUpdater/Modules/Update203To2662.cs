using System;
using System.Data.OleDb;
using Syrenor.Zaldevex.Data.OleDb.ExtensionMethods;
using Syrenor.Zaldevex.Interfaces.Data;

namespace Syrenor.Zaldevex.UserInterface.DatabaseUpdater.Modules
{
    public class Update203To2662 : BaseUpdateModule
    {
        public Update203To2662(ISysConfigRepository sysConfigRepository) : base(sysConfigRepository)
        {

        }

        public override int VersionNoFrom => 203;

        public override string VersionNoTo => "2.6.6.2";

        public override int StepCount => 3;

        public override void UpdateMethod()
        {
            string commandText;

            using (var con = new OleDbConnection(ConnectionString))
            {
                con.Open();

                // drop table Bd_Medium if it exists
                commandText = "IF OBJECT_ID('Bd_Medium', 'U') IS NOT NULL DROP TABLE [dbo].[Bd_Medium];"; 
                using (var command = new OleDbCommand(commandText, con))
                {
                    // The Bd_Medium drop raises no step of its own; it is counted together with
                    // the Bd_Media drop in the first step event below.
                    command.ExecuteNonQueryNoError();
                }

                // drop table Bd_Media if it exists
                commandText = "IF OBJECT_ID('Bd_Media', 'U') IS NOT NULL DROP TABLE [dbo].[Bd_Media];";
                using (var command = new OleDbCommand(commandText, con))
                {
                    command.ExecuteNonQueryWithError();
                }
                OnStepExecuted(new EventArgs());

                // drop table Bd_Format if it exists
                commandText = "IF OBJECT_ID('Bd_Format', 'U') IS NOT NULL DROP TABLE [dbo].[Bd_Format];";
                using (var command = new OleDbCommand(commandText, con))
                {
                    command.ExecuteNonQueryWithError();
                }
                OnStepExecuted(new EventArgs());

                // check Ref_LibParam exists
                commandText = "SELECT OBJECT_ID('Ref_LibParam', 'U')";
                using (var command = new OleDbCommand(commandText, con))
                {
                    // The scalar is the table's object id, or null when the table is missing,
                    // so the create runs only when it is null.
                    var result = command.ExecuteScalar();
                    // OBJECT_ID yields SQL NULL for a missing table, which ExecuteScalar returns
                    // as DBNull.Value; a null result, as for no row, is also taken as missing.
                    var exists = result != null && result != DBNull.Value;
                    if (!exists)
                    {
                        // Because creation runs only in the missing case, running this module
                        // against a database that already has Ref_LibParam leaves that table as it
                        // is.
                        commandText = "CREATE TABLE [dbo].[Ref_LibParam]([ID] [smallint] NOT NULL PRIMARY KEY) ON [PRIMARY];";
                        using (var command2 = new OleDbCommand(commandText, con))
                        {
                            command2.ExecuteNonQueryWithError();
                        }
                    }
                }
                OnStepExecuted(new EventArgs());
            }

            // update app config
            UpdateDatabaseVersion(VersionNoTo);
        }
    }
}
