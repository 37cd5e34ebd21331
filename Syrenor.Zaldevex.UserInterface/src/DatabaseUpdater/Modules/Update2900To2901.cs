/*
 * Runs the same two Patient index statements and the same two log inserts as Update2871To2900,
 * then stores version 2.90.1. Each of the four statements raises OnStepExecuted.
 */
using System;
using System.Data.OleDb;
using Syrenor.Zaldevex.Data.OleDb.ExtensionMethods;
using Syrenor.Zaldevex.Interfaces.Data;

namespace Syrenor.Zaldevex.UserInterface.DatabaseUpdater.Modules;

public class Update2900To2901 : BaseUpdateModule
{
	public Update2900To2901(ISysConfigRepository sysConfigRepository)
		: base(sysConfigRepository)
	{
	}

	public override int VersionNoFrom => 2900;

	public override string VersionNoTo => "2.90.1";

	public override int StepCount => 4;

	public override void UpdateMethod()
	{
		using (OleDbConnection oleDbConnection = new OleDbConnection(base.ConnectionString))
		{
			oleDbConnection.Open();
			// The index statements go through ExecuteNonQueryNoError, the same call
			// Update2871To2900 uses for these indexes.
			string[] array = new string[2] { "CREATE INDEX [IdxPatientIReferByClincianIDAECC] ON [Patient] (\r\n\t[ReferByClincianID] ASC\r\n)", "CREATE INDEX [IdxPatientIReferByCompanyID773A] ON [Patient] (\r\n\t[ReferByCompanyID] ASC\r\n)" };
			foreach (string cmdText in array)
			{
				using OleDbCommand oleDbCommand = new OleDbCommand(cmdText, oleDbConnection);
				oleDbCommand.ExecuteNonQueryNoError();
				OnStepExecuted(new EventArgs());
			}
			// These rows carry '2.90.0' as their DatabaseVersion text, the same as the rows
			// Update2871To2900 writes.
			string[] array2 = new string[2] { "INSERT INTO [DatabaseUpdateLog] ([Description], [DatabaseVersion]) VALUES ('Create index [Patient], Column ReferByClincianID', '2.90.0')", "INSERT INTO [DatabaseUpdateLog] ([Description], [DatabaseVersion]) VALUES ('Create index [Patient], Column ReferByCompanyID', '2.90.0')" };
			foreach (string cmdText2 in array2)
			{
				using OleDbCommand oleDbCommand2 = new OleDbCommand(cmdText2, oleDbConnection);
				oleDbCommand2.ExecuteNonQueryWithError();
				OnStepExecuted(new EventArgs());
			}
		}
		// This is reached only when no statement above has thrown, and it stores VersionNoTo,
		// 2.90.1.
		UpdateDatabaseVersion(VersionNoTo);
	}
}
