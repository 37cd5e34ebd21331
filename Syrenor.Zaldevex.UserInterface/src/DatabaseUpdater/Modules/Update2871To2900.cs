/*
 * Indexes Patient.ReferByClincianID and Patient.ReferByCompanyID, then logs one DatabaseUpdateLog
 * row per index. Each of the four statements raises OnStepExecuted, and version 2.90.0 is stored
 * afterwards.
 */
using System;
using System.Data.OleDb;
using Syrenor.Zaldevex.Data.OleDb.ExtensionMethods;
using Syrenor.Zaldevex.Interfaces.Data;

namespace Syrenor.Zaldevex.UserInterface.DatabaseUpdater.Modules;

public class Update2871To2900 : BaseUpdateModule
{
	public Update2871To2900(ISysConfigRepository sysConfigRepository)
		: base(sysConfigRepository)
	{
	}

	public override int VersionNoFrom => 2871;

	public override string VersionNoTo => "2.90.0";

	public override int StepCount => 4;

	public override void UpdateMethod()
	{
		using (OleDbConnection oleDbConnection = new OleDbConnection(base.ConnectionString))
		{
			oleDbConnection.Open();
			// Each index is one step, and the two index statements match the two log rows below in
			// order.
			string[] array = new string[2] { "CREATE INDEX [IdxPatientIReferByClincianIDAECC] ON [Patient] (\r\n\t[ReferByClincianID] ASC\r\n)", "CREATE INDEX [IdxPatientIReferByCompanyID773A] ON [Patient] (\r\n\t[ReferByCompanyID] ASC\r\n)" };
			foreach (string cmdText in array)
			{
				using OleDbCommand oleDbCommand = new OleDbCommand(cmdText, oleDbConnection);
				oleDbCommand.ExecuteNonQueryNoError();
				OnStepExecuted(new EventArgs());
			}
			// The log values are inline literals, so the Description text and '2.90.0' are fixed
			// in the SQL.
			string[] array2 = new string[2] { "INSERT INTO [DatabaseUpdateLog] ([Description], [DatabaseVersion]) VALUES ('Create index [Patient], Column ReferByClincianID', '2.90.0')", "INSERT INTO [DatabaseUpdateLog] ([Description], [DatabaseVersion]) VALUES ('Create index [Patient], Column ReferByCompanyID', '2.90.0')" };
			foreach (string cmdText2 in array2)
			{
				using OleDbCommand oleDbCommand2 = new OleDbCommand(cmdText2, oleDbConnection);
				oleDbCommand2.ExecuteNonQueryWithError();
				OnStepExecuted(new EventArgs());
			}
		}
		// VersionNoTo "2.90.0" without its dots is 2900, the VersionNoFrom of Update2900To2901.
		UpdateDatabaseVersion(VersionNoTo);
	}
}
