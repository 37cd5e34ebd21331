/*
 * Widens text columns of From_Category and User to TEXT(255) and fills nulls in
 * Patient.AppendBodyPartsToText with False. It also trims the Patient code and name columns and
 * replaces the LimitCharacterPatientCode check around that trim. Every statement runs on one
 * connection and raises one OnStepExecuted, twelve in all, ending with a log row before the
 * version is stored. The Patient steps depend on their order: drop the check, trim the data, then
 * add the check back.
 */
using System;
using System.Data.OleDb;
using Syrenor.Zaldevex.Data.OleDb.ExtensionMethods;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.UserInterface.DatabaseUpdater.Modules;

namespace Syrenor.Zaldevex.UserInterface.DatabaseUpdater.Modules;

public class Update2844To2850 : BaseUpdateModule
{
	public Update2844To2850(ISysConfigRepository sysConfigRepository)
		: base(sysConfigRepository)
	{
	}

	public override int VersionNoFrom => 2844;

	public override string VersionNoTo => "2.85.0";

	public override int StepCount => 12;

	public override void UpdateMethod()
	{
		using (OleDbConnection oleDbConnection = new OleDbConnection(base.ConnectionString))
		{
			oleDbConnection.Open();
			string[] array = new string[2]
			{
				"ALTER TABLE [From_Category] ALTER COLUMN [PreferredMedia] TEXT(255)",
				"ALTER TABLE [From_Category] ALTER COLUMN [Schedule] TEXT(255)"
			};
			foreach (string cmdText in array)
			{
				using OleDbCommand oleDbCommand = new OleDbCommand(cmdText, oleDbConnection);
				oleDbCommand.ExecuteNonQueryWithError();
				OnStepExecuted(new EventArgs());
			}
			string[] array2 = new string[3]
			{
				"ALTER TABLE [User] ALTER COLUMN [InitialEmailPasswordSalt] TEXT(255)",
				"ALTER TABLE [User] ALTER COLUMN [InitialEmailPasswordHash] TEXT(255)",
				"ALTER TABLE [User] ALTER COLUMN [EmailPasswordHash] TEXT(255)"
			};
			// These three User columns go through ExecuteNonQueryNoError, while the other ALTER
			// COLUMN steps here use ExecuteNonQueryWithError.
			foreach (string cmdText2 in array2)
			{
				using OleDbCommand oleDbCommand2 = new OleDbCommand(cmdText2, oleDbConnection);
				oleDbCommand2.ExecuteNonQueryNoError();
				OnStepExecuted(new EventArgs());
			}
			string[] array3 = new string[2]
			{
				"ALTER TABLE [User] ALTER COLUMN [WebPasswordSalt] TEXT(255)",
				"ALTER TABLE [User] ALTER COLUMN [WebPasswordHash] TEXT(255)"
			};
			foreach (string cmdText3 in array3)
			{
				using OleDbCommand oleDbCommand3 = new OleDbCommand(cmdText3, oleDbConnection);
				oleDbCommand3.ExecuteNonQueryWithError();
				OnStepExecuted(new EventArgs());
			}
			// Only rows holding Null change; rows already True or False keep their value.
			using (OleDbCommand oleDbCommand4 = new OleDbCommand("UPDATE [Patient] SET [AppendBodyPartsToText] = False WHERE [AppendBodyPartsToText] Is Null", oleDbConnection))
			{
				oleDbCommand4.ExecuteNonQueryWithError();
			}
			OnStepExecuted(new EventArgs());
			// This text is kept for the final log insert, which runs after the Patient constraint
			// work.
			string text = "INSERT INTO [DatabaseUpdateLog] ([Description], [DatabaseVersion]) VALUES (?, ?)";
			// The check is dropped first so that a constraint with the same name can be added
			// again below. Constraint names on a table must be unique.
			string[] array4 = new string[1] { "ALTER TABLE [Patient] DROP CONSTRAINT [LimitCharacterPatientCode]" };
			foreach (string cmdText4 in array4)
			{
				using OleDbCommand oleDbCommand8 = new OleDbCommand(cmdText4, oleDbConnection);
				oleDbCommand8.ExecuteNonQueryWithError();
				OnStepExecuted(new EventArgs());
			}
			// TRIM removes leading and trailing spaces only, so ' A12 ' becomes 'A12'. This must
			// run before the check is added back, or existing untrimmed codes would fail it.
			using (OleDbCommand oleDbCommand9 = new OleDbCommand("UPDATE [Patient] SET [PatientCode] = TRIM([PatientCode]), [LastName] = TRIM([LastName]), [FirstName] = TRIM([FirstName])", oleDbConnection))
			{
				oleDbCommand9.ExecuteNonQueryWithError();
			}
			OnStepExecuted(new EventArgs());
			// From here on, a PatientCode such as 'A12 ' is rejected, because it differs from its
			// trimmed form 'A12'.
			using (OleDbCommand oleDbCommand10 = new OleDbCommand("ALTER TABLE [Patient] ADD CONSTRAINT [LimitCharacterPatientCode] check([PatientCode] = TRIM([PatientCode]))", oleDbConnection))
			{
				oleDbCommand10.ExecuteNonQueryWithError();
			}
			OnStepExecuted(new EventArgs());
			using OleDbCommand oleDbCommand11 = new OleDbCommand(text, oleDbConnection);
			string value = "Alter CheckPatientCode + Trim Legacy data.";
			oleDbCommand11.Parameters.AddWithValue("Description", value);
			oleDbCommand11.Parameters.AddWithValue("DatabaseVersion", "2.85.0");
			oleDbCommand11.ExecuteNonQueryWithError();
			OnStepExecuted(new EventArgs());
		}
		UpdateDatabaseVersion(VersionNoTo);
	}
}
