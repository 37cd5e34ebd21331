/*
 * Indexes Meeting_Rota.MeetingRotaID and widens two User columns to TEXT(255). It raises
 * OnStepExecuted after each of the three statements, then stores version 2.87.0.
 */
using System;
using System.Data.OleDb;
using Syrenor.Zaldevex.Data.OleDb.ExtensionMethods;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.UserInterface.DatabaseUpdater.Modules;

namespace Syrenor.Zaldevex.UserInterface.DatabaseUpdater.Modules;

public class Update2861To2870 : BaseUpdateModule
{
	public Update2861To2870(ISysConfigRepository sysConfigRepository)
		: base(sysConfigRepository)
	{
	}

	public override int VersionNoFrom => 2861;

	public override string VersionNoTo => "2.87.0";

	public override int StepCount => 3;

	public override void UpdateMethod()
	{
		using (OleDbConnection oleDbConnection = new OleDbConnection(base.ConnectionString))
		{
			oleDbConnection.Open();
			// This index runs through ExecuteNonQueryWithError, while the index statements in
			// Update2870To2871, Update2871To2900 and Update2900To2901 use ExecuteNonQueryNoError.
			using (OleDbCommand oleDbCommand = new OleDbCommand("CREATE INDEX [IdxMeetingRotaIMeetingRotaID681A] ON [Meeting_Rota] (\r\n\t[MeetingRotaID] ASC\r\n)", oleDbConnection))
			{
				oleDbCommand.ExecuteNonQueryWithError();
			}
			OnStepExecuted(new EventArgs());
			// Update2844To2850 and Update2850To2860 carry the same salt-column statement, also run
			// through ExecuteNonQueryNoError.
			string[] array = new string[1] { "ALTER TABLE [User] ALTER COLUMN [InitialEmailPasswordSalt] TEXT(255)" };
			foreach (string cmdText in array)
			{
				using OleDbCommand oleDbCommand2 = new OleDbCommand(cmdText, oleDbConnection);
				oleDbCommand2.ExecuteNonQueryNoError();
				OnStepExecuted(new EventArgs());
			}
			string[] array2 = new string[1] { "ALTER TABLE [User] ALTER COLUMN [InitialEmailPasswordHash] TEXT(255)" };
			foreach (string cmdText2 in array2)
			{
				using OleDbCommand oleDbCommand3 = new OleDbCommand(cmdText2, oleDbConnection);
				oleDbCommand3.ExecuteNonQueryWithError();
				OnStepExecuted(new EventArgs());
			}
		}
		UpdateDatabaseVersion(VersionNoTo);
	}
}
