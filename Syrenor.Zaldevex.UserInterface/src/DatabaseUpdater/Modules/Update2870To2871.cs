/*
 * Adds three indexes on the user ID columns of File and writes two DatabaseUpdateLog rows, with
 * every statement run through ExecuteNonQueryNoError. Progress is reported five times: once per
 * index, once for the whole description loop and once for the version-change row.
 * UpdateDatabaseVersion then stores 2.87.1.
 */
using System;
using System.Data.OleDb;
using Syrenor.Zaldevex.Data.OleDb.ExtensionMethods;
using Syrenor.Zaldevex.Interfaces.Data;

namespace Syrenor.Zaldevex.UserInterface.DatabaseUpdater.Modules;

public class Update2870To2871 : BaseUpdateModule
{
	public Update2870To2871(ISysConfigRepository sysConfigRepository)
		: base(sysConfigRepository)
	{
	}

	public override int VersionNoFrom => 2870;

	public override string VersionNoTo => "2.87.1";

	public override int StepCount => 5;

	public override void UpdateMethod()
	{
		using (OleDbConnection oleDbConnection = new OleDbConnection(base.ConnectionString))
		{
			oleDbConnection.Open();
			// WITH IGNORE NULL leaves rows with a null InsertedByUserID out of the index; the
			// call passes over errors, so an index already present does not stop the update.
			using (OleDbCommand oleDbCommand = new OleDbCommand("CREATE INDEX [IdxFileIUserSID897F] ON [File] (\r\n\t[InsertedByUserID] ASC\r\n)\r\nWITH IGNORE NULL", oleDbConnection))
			{
				oleDbCommand.ExecuteNonQueryNoError();
			}
			OnStepExecuted(new EventArgs());
			using (OleDbCommand oleDbCommand2 = new OleDbCommand("CREATE INDEX [IdxFileIUserSID783A] ON [File] (\r\n\t[LastUpdatedByUserID] ASC\r\n)\r\nWITH IGNORE NULL", oleDbConnection))
			{
				oleDbCommand2.ExecuteNonQueryNoError();
			}
			OnStepExecuted(new EventArgs());
			using (OleDbCommand oleDbCommand3 = new OleDbCommand("CREATE INDEX [IdxFileIUserIDDEFA] ON [File] (\r\n\t[LastAccessedByUserID] ASC\r\n)\r\nWITH IGNORE NULL", oleDbConnection))
			{
				oleDbCommand3.ExecuteNonQueryNoError();
			}
			OnStepExecuted(new EventArgs());
			string[] descriptions = new string[1] { "Create index [File], Column InsertedByUserID, LastUpdatedByUserID, LastAccessedByUserID" };
			// OnStepExecuted sits after this loop, not inside it, so the loop counts as one step
			// whatever the array length. Adding a second description would still report five steps
			// in total.
			foreach (string description in descriptions)
			{
				using OleDbCommand oleDbCommand4 = new OleDbCommand("INSERT INTO [DatabaseUpdateLog] ([Description], [DatabaseVersion]) VALUES (?, ?)", oleDbConnection);
				// Parameters bind by position: Description fills the first ?, DatabaseVersion the
				// second.
				oleDbCommand4.Parameters.AddWithValue("Description", description);
				oleDbCommand4.Parameters.AddWithValue("DatabaseVersion", "2.87.1");
				oleDbCommand4.ExecuteNonQueryNoError();
			}
			OnStepExecuted(new EventArgs());
			// The values are written inline here, with the same version text 2.87.1 as the
			// parameterised row above.
			using (OleDbCommand oleDbCommand5 = new OleDbCommand("INSERT INTO [DatabaseUpdateLog] ([Description], [DatabaseVersion]) VALUES ('Change DB version 2.87.1', '2.87.1')", oleDbConnection))
			{
				oleDbCommand5.ExecuteNonQueryNoError();
			}
			OnStepExecuted(new EventArgs());
		}
		UpdateDatabaseVersion(VersionNoTo);
	}
}
