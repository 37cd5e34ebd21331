using System;
using System.Data.OleDb;
using Syrenor.Zaldevex.Data.OleDb.ExtensionMethods;
using Syrenor.Zaldevex.Interfaces.Data;

namespace Syrenor.Zaldevex.UserInterface.DatabaseUpdater.Modules
{
    public class Update2722To2730 : BaseUpdateModule
    {
        /// <summary>
        /// Both repositories come in through the constructor next to the config repository the base
        /// needs; only the backup log repository is called in UpdateMethod.
        /// </summary>
        private readonly IBackupLogRepository _backupLogRepository;
        private readonly IBorrowerRepository _borrowerRepository;

        public Update2722To2730(
            ISysConfigRepository sysConfigRepository,
            IBackupLogRepository backupLogRepository,
            IBorrowerRepository borrowerRepository) : base(sysConfigRepository)
        {
            _backupLogRepository = backupLogRepository;
            _borrowerRepository = borrowerRepository;
        }

        public override int VersionNoFrom => 2722;

        public override string VersionNoTo => "2.7.3.0";

        public override int StepCount => 8;

        public override void UpdateMethod()
        {
            using (var con = new OleDbConnection(ConnectionString))
            {
                con.Open();

                // Config.Backup
                _backupLogRepository.VerifyPermissions();
                // The permission check counts as the first step even though the connection opened
                // above is not passed to it.
                OnStepExecuted(new EventArgs());

                // create Tbl_Query_Reserve_3

                // drop procedure tblQueryReserve3 if it exists
                var commandText = "IF OBJECT_ID('tblQueryReserve3', 'P') IS NOT NULL DROP PROCEDURE [dbo].[tblQueryReserve3];";
                // Dropping the procedure first lets the CREATE below succeed when tblQueryReserve3
                // already exists, and CREATE PROCEDURE runs as its own command because SQL Server
                // requires it to start its batch.
                using (var command = new OleDbCommand(commandText, con))
                {
                    command.ExecuteNonQueryWithError();
                }
                OnStepExecuted(new EventArgs());

                // create procedure tblQueryReserve3
                commandText = "CREATE PROCEDURE dbo.tblQueryReserve3 AS SELECT * FROM Reserve";
                using (var command = new OleDbCommand(commandText, con))
                {
                    command.ExecuteNonQueryWithError();
                }
                OnStepExecuted(new EventArgs());

                // add support for Program
                commandText = "ALTER TABLE Borrower ADD [Program] NVARCHAR(4) NULL;";
                // Borrower gets Program and Course, while Tbl_Borrower gets Programme, Course and
                // ClassLevel2; each ALTER is a separate command and step, and none checks first
                // whether the column exists.
                using (var command = new OleDbCommand(commandText, con))
                {
                    command.ExecuteNonQueryWithError();
                }
                OnStepExecuted(new EventArgs());

                // add support for Program
                commandText = "ALTER TABLE Borrower ADD [Course] NVARCHAR(4) NULL;";
                using (var command = new OleDbCommand(commandText, con))
                {
                    command.ExecuteNonQueryWithError();
                }
                OnStepExecuted(new EventArgs());

                // add support for Program
                commandText = "ALTER TABLE Tbl_Borrower ADD [Programme] NVARCHAR(4) NULL;";
                using (var command = new OleDbCommand(commandText, con))
                {
                    command.ExecuteNonQueryWithError();
                }
                OnStepExecuted(new EventArgs());

                // add support for Program
                commandText = "ALTER TABLE Tbl_Borrower ADD [Course] NVARCHAR(4) NULL;";
                using (var command = new OleDbCommand(commandText, con))
                {
                    command.ExecuteNonQueryWithError();
                }
                OnStepExecuted(new EventArgs());


                // add support for Program
                commandText = "ALTER TABLE Tbl_Borrower ADD [ClassLevel2] NVARCHAR(4) NULL;";
                using (var command = new OleDbCommand(commandText, con))
                {
                    command.ExecuteNonQueryWithError();
                }
                // This eighth raise is the last, and the same count is returned by StepCount.
                OnStepExecuted(new EventArgs());
            }

            // update app config
            UpdateDatabaseVersion(VersionNoTo);
        }
    }
}
