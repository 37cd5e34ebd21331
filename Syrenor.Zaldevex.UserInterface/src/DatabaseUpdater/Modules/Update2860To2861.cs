/*
 * Moves the database from version 2860 to 2.86.1 on one OleDb connection: two rows go into
 * DatabaseUpdateLog, then every Meeting_Rota_Type row with a null SortOrder gets a fixed value.
 * Each of the three commands is followed by OnStepExecuted, and the stored version is written only
 * after the connection is disposed.
 */
using System;
using System.Data.OleDb;
using Syrenor.Zaldevex.Data.OleDb.ExtensionMethods;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.UserInterface.DatabaseUpdater.Modules;

namespace Syrenor.Zaldevex.UserInterface.DatabaseUpdater.Modules;

/// <summary>
/// Writes two log rows and sets null Meeting_Rota_Type.SortOrder values.
/// </summary>
public class Update2860To2861 : BaseUpdateModule
{
	public Update2860To2861(ISysConfigRepository sysConfigRepository)
		: base(sysConfigRepository)
	{
	}

	public override int VersionNoFrom => 2860;

	public override string VersionNoTo => "2.86.1";

	/// <summary>
	/// Must equal the number of OnStepExecuted calls in UpdateMethod, here three.
	/// </summary>
	public override int StepCount => 3;

	public override void UpdateMethod()
	{
		using (OleDbConnection oleDbConnection = new OleDbConnection(base.ConnectionString))
		{
			oleDbConnection.Open();
			using (OleDbCommand oleDbCommand = new OleDbCommand("INSERT INTO [DatabaseUpdateLog] ([Description], [DatabaseVersion]) VALUES (?, ?)", oleDbConnection))
			{
				// OleDb binds ? placeholders by position, so the order of the AddWithValue calls,
				// not their names, decides which column each value fills.
				oleDbCommand.Parameters.AddWithValue("Description", "Change DB version 2.86.1.");
				oleDbCommand.Parameters.AddWithValue("DatabaseVersion", "2.84.0");
				oleDbCommand.ExecuteNonQueryWithError();
			}
			OnStepExecuted(new EventArgs());
			using (OleDbCommand oleDbCommand2 = new OleDbCommand("INSERT INTO [DatabaseUpdateLog] ([Description], [DatabaseVersion]) VALUES (?, ?)", oleDbConnection))
			{
				oleDbCommand2.Parameters.AddWithValue("Description", "Set Meeting_Rota_Type.SortOrder DEFAULT day of week.");
				oleDbCommand2.Parameters.AddWithValue("DatabaseVersion", "2.84.0");
				oleDbCommand2.ExecuteNonQueryWithError();
			}
			OnStepExecuted(new EventArgs());
			using (OleDbCommand oleDbCommand3 = new OleDbCommand("UPDATE [Meeting_Rota_Type] SET [SortOrder] = ? WHERE [SortOrder] Is Null", oleDbConnection))
			{
				// Sets Meeting_Rota_Type.SortOrder where it is null.
				// A DayOfWeek value is used as the SortOrder.
				oleDbCommand3.Parameters.AddWithValue("SortOrder", (int)DayOfWeek.Friday);
				// (int)DayOfWeek.Friday is 5, so every null SortOrder becomes 5, and rows already
				// set are left alone.
				oleDbCommand3.ExecuteNonQueryWithError();
			}
			OnStepExecuted(new EventArgs());
		}
		UpdateDatabaseVersion(VersionNoTo);
	}
}
