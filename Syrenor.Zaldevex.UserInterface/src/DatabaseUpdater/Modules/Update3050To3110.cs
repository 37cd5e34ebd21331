/*
 * Upgrades the database from version 3050 to 3110 by moving the frame level into a CadreLevel
 * column of RelExp, reporting six steps through OnStepExecuted. Rows still without a level get one
 * derived from their AmpCode. Level-0 rows with Cadre false are deleted, and every remaining row
 * is copied under a new code. RelExpText is dropped and the version is then recorded.
 */
using NLog;
using NLog.Fluent;
using Syrenor.Zaldevex.Data.OleDb.ExtensionMethods;
using Syrenor.Zaldevex.Interfaces.Data;
using DevExpress.XtraEditors;
using System.Data.OleDb;

namespace Syrenor.Zaldevex.UserInterface.DatabaseUpdater.Modules
{
    public class Update3050To3110 : BaseUpdateModule
    {
        public Update3050To3110( ISysConfigRepository sysConfigRepository ) : base( sysConfigRepository ) {
        }
        public override int VersionNoFrom { get { return 3050; } }
        public override string VersionNoTo { get { return "3110"; } }
        public override int StepCount { get { return 6; } }
        public override void UpdateMethod() {
            using var conn = new OleDbConnection( ConnectionString );
            conn.Open();

            // The SysConfig default level column goes away, since each RelExp row now carries its
            // own CadreLevel.
            using var cmd1 = new OleDbCommand( @"ALTER TABLE SysConfig DROP COLUMN [DefaultCadreLevel];", conn );
            cmd1.ExecuteNonQueryNoError();
            OnStepExecuted( new() );

            // Adds CadreLevel if it is missing; an existing column raises an error that is ignored
            // here. The updates below set it.
            using ( var cmd5 = new OleDbCommand( @"ALTER TABLE [RelExp] ADD COLUMN [CadreLevel] INTEGER;", conn ) ) {
                cmd5.ExecuteNonQueryNoError();
            }
            // Requêtes préalables 
            using var cmd2 = new OleDbCommand( "UPDATE [RelExp] SET [CadreLevel] = 0 WHERE [LaunchCadre] = FALSE AND [CadreLevel] IS NULL AND [Cadre] = True And Len([AmpCode]) = 1;", conn );
            cmd2.ExecuteNonQueryWithError();
            OnStepExecuted( new() );

            // Requêtes préalables 
            var queries = new[] {
                @"UPDATE [RelExp] SET [CadreLevel] = 0 WHERE [LaunchCadre] = FALSE AND [CadreLevel] IS NULL AND Len([AmpCode]) =1;",
                @"UPDATE [RelExp] SET [CadreLevel] = 1 WHERE [LaunchCadre] = FALSE AND [CadreLevel] IS NULL AND Len([AmpCode]) =2 AND Right([Ampcode],1) = '*';",
                @"UPDATE [RelExp] SET [CadreLevel] = 2 WHERE [LaunchCadre] = FALSE AND [CadreLevel] IS NULL AND Len([AmpCode]) =2 AND Right([Ampcode],1) = '_';"
            };

            // Each rule fills only rows with LaunchCadre false and no level yet, so one that
            // matched earlier is not changed later: a one-character AmpCode gets 0, while two
            // characters ending in '*' get 1 and ending in '_' get 2. For example, "A*" becomes
            // level 1.
            foreach ( var query in queries ) {
                using var cmd = new OleDbCommand( query, conn );
                cmd.ExecuteNonQueryWithError();
            }
            OnStepExecuted( new() );

			// Runs after the levels are set, so this also removes the one-character rows that the
			// rules just set to 0 while Cadre is false.
			using ( var cmd3 = new OleDbCommand( @"DELETE FROM [RelExp] WHERE [RelExp].[CadreLevel] = 0 AND [RelExp].[Cadre] = False;", conn ) ) {
				cmd3.ExecuteNonQueryNoError();
            }
            OnStepExecuted( new() );

            // Copies every row still in RelExp with '0' appended to its AmpCode, IdExp set to that
            // code read as a Long and CadreLevel 0; for example, AmpCode "12" gives a row with
            // AmpCode "120" and IdExp 120.
            var qryInsert = @"INSERT INTO [RelExp] ([IdExp], [AmpCode], [CadreLevel], [LaunchCadre], [LaunchTimer], [LaunchApp], [Multimedia], [AppList], [Bold], [Code], [Color], [FontName], [FontSize], [Keep], [Redim], [Cadre], [Kill], [Countdown], [CountdownDelay], [Save]  )
																SELECT CLng([RelExp].[AmpCode] & '0') AS [NewIdExp], [RelExp].[AmpCode] & '0' AS [NewAmp], 0 As [NewCadreLevel], [RelExp].[LaunchCadre],  [RelExp].[LaunchTimer],  [RelExp].[LaunchApp],  [RelExp].[Multimedia],  [RelExp].[AppList],  [RelExp].[Bold],  [RelExp].[Code],  [RelExp].[Color],  [RelExp].[FontName],  [RelExp].[FontSize],  [RelExp].[Keep],  [RelExp].[Redim],  [RelExp].[Cadre],  [Kill],  [Countdown],  [CountdownDelay],  [Save]
                                                                FROM  [RelExp];";
			using ( var cmd0 = new OleDbCommand( qryInsert, conn ) ) {
                cmd0.ExecuteNonQueryWithError();
            }
            OnStepExecuted( new() );

            // Drops RelExpText, including the PickRangeEndAuto column added by the 3040 to 3050
            // step.
            using ( var cmd4 = new OleDbCommand( @"DROP TABLE [RelExpText];", conn ) ) {
                cmd4.ExecuteNonQueryNoError();
            }

            OnStepExecuted( new() );

			conn.Close();
            UpdateDatabaseVersion( VersionNoTo );
        }
    }
}
