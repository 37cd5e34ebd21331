/*
 * Logs the move to 2.84.4 and rewrites the Question text of two SysConfig rows, picked by
 * SysConfigID, to the same label. The log insert and each UPDATE raise OnStepExecuted, which gives
 * the three steps StepCount declares.
 */
using System;
using System.Data.OleDb;
using Syrenor.Zaldevex.Data.OleDb.ExtensionMethods;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.UserInterface.DatabaseUpdater.Modules;

namespace Syrenor.Zaldevex.UserInterface.DatabaseUpdater.Modules;

public class Update2841To2844 : BaseUpdateModule
{
	public Update2841To2844(ISysConfigRepository sysConfigRepository)
		: base(sysConfigRepository)
	{
	}

	public override int VersionNoFrom => 2841;

	public override string VersionNoTo => "2.84.4";

	public override int StepCount => 3;

	public override void UpdateMethod()
	{
		using (OleDbConnection oleDbConnection = new OleDbConnection(base.ConnectionString))
		{
			oleDbConnection.Open();
			using (OleDbCommand oleDbCommand = new OleDbCommand("INSERT INTO [DatabaseUpdateLog] ([Description], [DatabaseVersion]) VALUES (?, ?)", oleDbConnection))
			{
				oleDbCommand.Parameters.AddWithValue("Description", "Change DB version 2.84.4");
				oleDbCommand.Parameters.AddWithValue("DatabaseVersion", "2.84.0");
				oleDbCommand.ExecuteNonQueryWithError();
			}
			OnStepExecuted(new EventArgs());
			// Each UPDATE matches one row by SysConfigID. If no row has that ID the statement
			// changes nothing, and writing the same text again leaves the row as it was, so a
			// rerun has no further effect.
			string[] array = new string[2]
			{
				"UPDATE [SysConfig] SET [Question] = 'Body part ID' WHERE [SysConfigID] = 729",
				"UPDATE [SysConfig] SET [Question] = 'Body part ID' WHERE [SysConfigID] = 730"
			};
			foreach (string cmdText in array)
			{
				using OleDbCommand oleDbCommand2 = new OleDbCommand(cmdText, oleDbConnection);
				oleDbCommand2.ExecuteNonQueryWithError();
				OnStepExecuted(new EventArgs());
			}
		}
		UpdateDatabaseVersion(VersionNoTo);
	}
}
