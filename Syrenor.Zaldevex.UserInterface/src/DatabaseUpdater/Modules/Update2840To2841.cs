/*
 * Turns the two columns of Body_Part_Detail_Part into required references, BodyPartDetailID to
 * Body_Part_Detail and BodyPartID to Body_Part, then logs the change. Each of the three statements
 * raises OnStepExecuted, matching StepCount, and the version is stored after the connection
 * closes.
 */
using System;
using System.Data.OleDb;
using Syrenor.Zaldevex.Data.OleDb.ExtensionMethods;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.UserInterface.DatabaseUpdater.Modules;

namespace Syrenor.Zaldevex.UserInterface.DatabaseUpdater.Modules;

public class Update2840To2841 : BaseUpdateModule
{
	public Update2840To2841(ISysConfigRepository sysConfigRepository)
		: base(sysConfigRepository)
	{
	}

	public override int VersionNoFrom => 2840;

	public override string VersionNoTo => "2.84.1";

	public override int StepCount => 3;

	public override void UpdateMethod()
	{
		using (OleDbConnection oleDbConnection = new OleDbConnection(base.ConnectionString))
		{
			oleDbConnection.Open();
			// Making the column NOT NULL with a reference requires every existing row to hold a
			// BodyPartDetailID present in Body_Part_Detail. It also requires the primary key
			// created by Update2813To2840 to exist.
			using (OleDbCommand oleDbCommand = new OleDbCommand("ALTER TABLE [Body_Part_Detail_Part] MODIFY [BodyPartDetailID] INTEGER NOT NULL CONSTRAINT constraintBodyPartDetailID REFERENCES [Body_Part_Detail]([BodyPartDetailID]);", oleDbConnection))
			{
				oleDbCommand.ExecuteNonQueryWithError();
			}
			OnStepExecuted(new EventArgs());
			using (OleDbCommand oleDbCommand2 = new OleDbCommand("ALTER TABLE [Body_Part_Detail_Part] MODIFY [BodyPartID] INTEGER NOT NULL CONSTRAINT constraintBodyPartID REFERENCES [Body_Part]([BodyPartID]);", oleDbConnection))
			{
				oleDbCommand2.ExecuteNonQueryWithError();
			}
			OnStepExecuted(new EventArgs());
			// The parameters are positional again: Description fills the first ?, DatabaseVersion
			// the second.
			using (OleDbCommand oleDbCommand3 = new OleDbCommand("INSERT INTO [DatabaseUpdateLog] ([Description], [DatabaseVersion]) VALUES (?, ?)", oleDbConnection))
			{
				oleDbCommand3.Parameters.AddWithValue("Description", "Change DB version 2.84.1");
				oleDbCommand3.Parameters.AddWithValue("DatabaseVersion", "2.84.0");
				oleDbCommand3.ExecuteNonQueryWithError();
			}
			OnStepExecuted(new EventArgs());
		}
		UpdateDatabaseVersion(VersionNoTo);
	}
}
