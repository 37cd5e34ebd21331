/*
 * Widens User.InitialEmailPasswordSalt and User.InitialEmailPassword to TEXT(255) and rewrites two
 * SysConfig questions about sending email via Outlook and SMTP. Each of the four statements raises
 * OnStepExecuted, matching StepCount, and version 2.86.0 is stored once the connection is closed.
 */
using System;
using System.Data.OleDb;
using Syrenor.Zaldevex.Data.OleDb.ExtensionMethods;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.UserInterface.DatabaseUpdater.Modules;

namespace Syrenor.Zaldevex.UserInterface.DatabaseUpdater.Modules;

public class Update2850To2860 : BaseUpdateModule
{
	public Update2850To2860(ISysConfigRepository sysConfigRepository)
		: base(sysConfigRepository)
	{
	}

	public override int VersionNoFrom => 2850;

	public override string VersionNoTo => "2.86.0";

	public override int StepCount => 4;

	public override void UpdateMethod()
	{
		using (OleDbConnection oleDbConnection = new OleDbConnection(base.ConnectionString))
		{
			oleDbConnection.Open();
			// The salt column goes through ExecuteNonQueryNoError. Update2844To2850 and
			// Update2861To2870 use the same statement and the same call for it.
			string[] array1 = new string[1] { "ALTER TABLE [User] ALTER COLUMN [InitialEmailPasswordSalt] TEXT(255)" };
			foreach (string cmdText1 in array1)
			{
				using OleDbCommand oleDbCommand = new OleDbCommand(cmdText1, oleDbConnection);
				oleDbCommand.ExecuteNonQueryNoError();
				OnStepExecuted(new EventArgs());
			}
			string[] array2 = new string[1] { "ALTER TABLE [User] ALTER COLUMN [InitialEmailPassword] TEXT(255)" };
			foreach (string cmdText2 in array2)
			{
				using OleDbCommand oleDbCommand2 = new OleDbCommand(cmdText2, oleDbConnection);
				oleDbCommand2.ExecuteNonQueryWithError();
				OnStepExecuted(new EventArgs());
			}
			// Rows are matched by SysConfigID 224 and 213, and only the Question text changes.
			string[] array = new string[2]
			{
				"UPDATE [SysConfig] SET [Question] = 'Enable option send email via Outlook interface (Windows User must be in Microsoft Outlook group)' WHERE [SysConfigID] = 224",
				"UPDATE [SysConfig] SET [Question] = 'Enable option send email via SMTP interface' WHERE [SysConfigID] = 213"
			};
			foreach (string cmdText in array)
			{
				using OleDbCommand oleDbCommand3 = new OleDbCommand(cmdText, oleDbConnection);
				oleDbCommand3.ExecuteNonQueryWithError();
				OnStepExecuted(new EventArgs());
			}
		}
		// This is reached only when no statement above has thrown, and it stores VersionNoTo,
		// 2.86.0.
		UpdateDatabaseVersion(VersionNoTo);
	}
}
