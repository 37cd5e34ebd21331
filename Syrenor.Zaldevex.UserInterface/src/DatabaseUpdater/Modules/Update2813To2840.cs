/*
 * Brings the database from 2813 to 2.84.0 by creating the Body_Part, Body_Part_Detail and
 * Body_Part_Detail_Part tables and an index on Body_Part_Detail.BodyPartID, with rows written to
 * DatabaseUpdateLog in between. All statements share one OleDb connection opened at the start of
 * UpdateMethod. Each statement runs as its own command, and OnStepExecuted is raised after it so
 * progress can be reported. The stored version is written through UpdateDatabaseVersion only after
 * the connection block has ended.
 */
using System;
using System.Data.OleDb;
using Syrenor.Zaldevex.Data.OleDb.ExtensionMethods;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.UserInterface.DatabaseUpdater.Modules;

namespace Syrenor.Zaldevex.UserInterface.DatabaseUpdater.Modules;

public class Update2813To2840 : BaseUpdateModule
{
	public Update2813To2840(ISysConfigRepository sysConfigRepository)
		: base(sysConfigRepository)
	{
	}

	/// <summary>
	/// The starting version is an integer. The dotted VersionNoTo "2.84.0" read without its dots is
	/// 2840, which is the VersionNoFrom of Update2840To2841.
	/// </summary>
	public override int VersionNoFrom => 2813;

	public override string VersionNoTo => "2.84.0";

	public override int StepCount => 15;

	public override void UpdateMethod()
	{
		using (OleDbConnection oleDbConnection = new OleDbConnection(base.ConnectionString))
		{
			oleDbConnection.Open();
			// OleDb binds ? placeholders by position, not by name. The Description value must be
			// added before the DatabaseVersion value, because the names passed to AddWithValue do
			// not pick the column.
			using (OleDbCommand oleDbCommand = new OleDbCommand("INSERT INTO [DatabaseUpdateLog] ([Description], [DatabaseVersion]) VALUES (?, ?)", oleDbConnection))
			{
				oleDbCommand.Parameters.AddWithValue("Description", "Change DB version 1.85.0");
				oleDbCommand.Parameters.AddWithValue("DatabaseVersion", "2.84.0");
				oleDbCommand.ExecuteNonQueryWithError();
			}
			OnStepExecuted(new EventArgs());
			using (OleDbCommand oleDbCommand2 = new OleDbCommand("INSERT INTO [DatabaseUpdateLog] ([Description], [DatabaseVersion]) VALUES (?, ?)", oleDbConnection))
			{
				oleDbCommand2.Parameters.AddWithValue("Description", "Change DB version 2.84.0");
				oleDbCommand2.Parameters.AddWithValue("DatabaseVersion", "2.84.0");
				oleDbCommand2.ExecuteNonQueryWithError();
			}
			OnStepExecuted(new EventArgs());
			// BodyPartID is the primary key that Update2840To2841 later points
			// Body_Part_Detail_Part.BodyPartID at, so this table must exist before that module
			// runs.
			using (OleDbCommand oleDbCommand3 = new OleDbCommand("CREATE TABLE [Body_Part] ([BodyPartID] INTEGER NOT NULL PRIMARY KEY, [BodyPart] TEXT(255), [Sort] SHORT)", oleDbConnection))
			{
				oleDbCommand3.ExecuteNonQueryWithError();
			}
			OnStepExecuted(new EventArgs());
			// BodyPartDetailID becomes the key referenced by Body_Part_Detail_Part in
			// Update2840To2841. BodyPartID here is a plain nullable INTEGER with no reference
			// declared.
			using (OleDbCommand oleDbCommand4 = new OleDbCommand("CREATE TABLE [Body_Part_Detail] ([BodyPartDetailID] INTEGER NOT NULL PRIMARY KEY, [BodyPartID] INTEGER, [BodyPartDetail] TEXT(255), [Sort] SHORT)", oleDbConnection))
			{
				oleDbCommand4.ExecuteNonQueryNoError();
			}
			OnStepExecuted(new EventArgs());
			// Each array element is one statement and one progress step. The index must come after
			// the Body_Part_Detail table it is built on.
			string[] array = new string[1] { "CREATE INDEX [IdxBodyPartDetailIBodyPartSID4B06] ON [Body_Part_Detail] (\r\n\t[BodyPartID] ASC\r\n)" };
			foreach (string cmdText in array)
			{
				using OleDbCommand oleDbCommand5 = new OleDbCommand(cmdText, oleDbConnection);
				oleDbCommand5.ExecuteNonQueryWithError();
				OnStepExecuted(new EventArgs());
			}
			using (OleDbCommand oleDbCommand6 = new OleDbCommand("INSERT INTO [DatabaseUpdateLog] ([Description], [DatabaseVersion]) VALUES (?, ?)", oleDbConnection))
			{
				oleDbCommand6.Parameters.AddWithValue("Description", "Create table [Body_Part] ...");
				oleDbCommand6.Parameters.AddWithValue("DatabaseVersion", "2.84.0");
				oleDbCommand6.ExecuteNonQueryWithError();
			}
			OnStepExecuted(new EventArgs());
			using (OleDbCommand oleDbCommand7 = new OleDbCommand("INSERT INTO [DatabaseUpdateLog] ([Description], [DatabaseVersion]) VALUES (?, ?)", oleDbConnection))
			{
				oleDbCommand7.Parameters.AddWithValue("Description", "Create table [Body_Part] BodyPartID.");
				oleDbCommand7.Parameters.AddWithValue("DatabaseVersion", "2.84.0");
				oleDbCommand7.ExecuteNonQueryWithError();
			}
			OnStepExecuted(new EventArgs());
			using (OleDbCommand oleDbCommand8 = new OleDbCommand("INSERT INTO [DatabaseUpdateLog] ([Description], [DatabaseVersion]) VALUES (?, ?)", oleDbConnection))
			{
				oleDbCommand8.Parameters.AddWithValue("Description", "Create table [Body_Part] BodyPart.");
				oleDbCommand8.Parameters.AddWithValue("DatabaseVersion", "2.84.0");
				oleDbCommand8.ExecuteNonQueryWithError();
			}
			OnStepExecuted(new EventArgs());
			using (OleDbCommand oleDbCommand9 = new OleDbCommand("INSERT INTO [DatabaseUpdateLog] ([Description], [DatabaseVersion]) VALUES (?, ?)", oleDbConnection))
			{
				oleDbCommand9.Parameters.AddWithValue("Description", "Create table [Body_Part] Sort.");
				oleDbCommand9.Parameters.AddWithValue("DatabaseVersion", string.Empty);
				oleDbCommand9.ExecuteNonQueryWithError();
			}
			OnStepExecuted(new EventArgs());
			// These log rows put their values directly in the SQL text instead of using
			// parameters. The square brackets inside the quotes are part of the stored Description
			// string, not identifiers.
			string[] array2 = new string[2]
			{
				"INSERT INTO [DatabaseUpdateLog] ([Description], [DatabaseVersion]) VALUES ('Create table [Body_Part_Detail] ...', '2.84.0')",
				"INSERT INTO [DatabaseUpdateLog] ([Description], [DatabaseVersion]) VALUES ('Create table [Body_Part_Detail] BodyPartDetailID.', '2.84.0')"
			};
			foreach (string cmdText2 in array2)
			{
				using OleDbCommand oleDbCommand10 = new OleDbCommand(cmdText2, oleDbConnection);
				oleDbCommand10.ExecuteNonQueryWithError();
				OnStepExecuted(new EventArgs());
			}
			string[] array3 = new string[2]
			{
				"INSERT INTO [DatabaseUpdateLog] ([Description], [DatabaseVersion]) VALUES ('Create table [Body_Part_Detail] SortIndex.', '2.84.0')",
				"INSERT INTO [DatabaseUpdateLog] ([Description], [DatabaseVersion]) VALUES ('Create table [Body_Part_Detail_Part] ...', '2.84.0')"
			};
			foreach (string cmdText3 in array3)
			{
				using OleDbCommand oleDbCommand12 = new OleDbCommand(cmdText3, oleDbConnection);
				oleDbCommand12.ExecuteNonQueryWithError();
				OnStepExecuted(new EventArgs());
			}
			// Body_Part_Detail_Part gets two nullable INTEGER columns and no key. Update2840To2841
			// then alters both columns to NOT NULL and adds their references to Body_Part_Detail
			// and Body_Part.
			using (OleDbCommand oleDbCommand11 = new OleDbCommand("CREATE TABLE [Body_Part_Detail_Part] ([BodyPartDetailID] INTEGER, [BodyPartID] INTEGER)", oleDbConnection))
			{
				oleDbCommand11.ExecuteNonQueryNoError();
			}
			OnStepExecuted(new EventArgs());
			string[] array4 = new string[1] { "INSERT INTO [DatabaseUpdateLog] ([Description], [DatabaseVersion]) VALUES ('Create table [Body_Part_Detail_Part] BodyPartDetailID.', '2.84.0')" };
			foreach (string cmdText4 in array4)
			{
				using OleDbCommand oleDbCommand14 = new OleDbCommand(cmdText4, oleDbConnection);
				oleDbCommand14.ExecuteNonQueryWithError();
				OnStepExecuted(new EventArgs());
			}
			using (OleDbCommand oleDbCommand13 = new OleDbCommand("INSERT INTO [DatabaseUpdateLog] ([Description], [DatabaseVersion]) VALUES ('Create table [Body_Part_Detail_Part] BodyPartID.', '2.84.0')", oleDbConnection))
			{
				oleDbCommand13.ExecuteNonQueryWithError();
			}
			OnStepExecuted(new EventArgs());
		}
		// This runs after the using block has closed the connection, and it is reached only when
		// no statement above has thrown an exception.
		UpdateDatabaseVersion(VersionNoTo);
	}
}
