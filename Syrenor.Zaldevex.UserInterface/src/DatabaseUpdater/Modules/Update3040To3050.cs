/*
 * Upgrades the Access database from version 3040 to 3050 over one OleDb connection, reporting six
 * steps to the updater through OnStepExecuted. It adds a PickRangeEndAuto column, clears the Admin
 * and Dba role links, and ensures the Administrateurs role and the Admin user exist, with Admin in
 * the role. It then drops two RelCode tables and grants Administrateurs rights on every table
 * listed in MSysObjects. The new version is recorded only when every step has run.
 */
using NLog;
using NLog.Fluent;
using Syrenor.Zaldevex.Data.OleDb.ExtensionMethods;
using Syrenor.Zaldevex.Interfaces.Data;
using DevExpress.XtraEditors;
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Threading;

namespace Syrenor.Zaldevex.UserInterface.DatabaseUpdater.Modules
{
    public class Update3040To3050 : BaseUpdateModule
    {
        /// <summary>
        /// Repository that checks for and creates the user accounts and roles used by the
        /// role-rebuild steps.
        /// </summary>
        private readonly IUserAccountRepository _userAccount;

        public Update3040To3050(ISysConfigRepository sysConfigRepository, IUserAccountRepository userAccountRepository) : base( sysConfigRepository ) {
            _userAccount = userAccountRepository;
        }
        public override int VersionNoFrom { get { return 3040; } }
        public override string VersionNoTo { get { return "3050"; } }
        /// <summary>
        /// Matches the six OnStepExecuted calls below; a failed grant returns after only five.
        /// </summary>
        public override int StepCount { get { return 6; } }
        public override void UpdateMethod() {
            using var conn = new OleDbConnection( ConnectionString );
            conn.Open();

            // Requêtes préalables 
            using var cmd1 = new OleDbCommand( @"ALTER TABLE RelExpText ADD COLUMN [PickRangeEndAuto] BIT NOT NULL DEFAULT False;", conn );
            cmd1.ExecuteNonQueryWithError();
            OnStepExecuted( new() );

            // Admin's links are removed only when the Admin user exists, and Dba's only when the
            // Administrateurs role exists; AddToRole below links Admin again.
            var qryDelInternAdmin = @"DELETE FROM UserRole WHERE UserName = 'Admin'";
            var qryDelInternDba = @"DELETE FROM UserRole WHERE UserName = 'Dba'";
            if ( _userAccount.UserExists( "Admin" ) ) {
                using var cmda = new OleDbCommand( qryDelInternAdmin, conn );
                cmda.ExecuteNonQueryNoError();
            }
            if ( _userAccount.RoleExists( @"Administrateurs" ) ) {
                using var cmdd = new OleDbCommand( qryDelInternDba, conn );
                cmdd.ExecuteNonQueryNoError();
            }
            OnStepExecuted( new() );

            // The connection is closed for a one-second pause and reopened before the repository
            // creates the role and user.
            conn.Close();

            Thread.Sleep( 1000 );
            conn.Open();

            if ( !_userAccount.RoleExists( "Administrateurs" ) ) {
                _userAccount.CreateRole( "Administrateurs" );
            }
            OnStepExecuted( new() );

            if ( !_userAccount.UserExists( "Admin" ) ) {
                // A newly created Admin gets the password Admin; an existing account keeps its
                // own.
                _userAccount.Create( "Admin", "Admin" );
            }
            // Either way Admin, whose role links were cleared above, joins the role.
            _userAccount.AddToRole( "Admin", "Administrateurs" );
            OnStepExecuted( new() );

            conn.Close();

            Thread.Sleep( 1000 );
            conn.Open();

            // Exécution des requêtes de modification
            var queries = new[] { 
                @"DROP TABLE RelCodeExpTitle;", 
                @"DROP TABLE RelCodeExpPicture;"
            };

            // Each DROP runs through ExecuteNonQueryNoError, unlike the earlier ALTER, which uses
            // ExecuteNonQueryWithError.
            foreach ( var query in queries ) {
				using var cmd = new OleDbCommand( query, conn );
                cmd.ExecuteNonQueryNoError();
            }
            OnStepExecuted( new() );

            // On récupère toutes les tables
            var tableNames = new List<string>();
            // Lists the table names held as Type 1 rows in the MSysObjects catalog, which includes
            // the MSys tables themselves.
            using ( var cmdTables = new OleDbCommand( @"SELECT [Name] FROM [MSysObjects] WHERE [Type] = 1;", conn ) ) {
                var reader = cmdTables.ExecuteReader();
                while ( reader.Read() ) {
                    tableNames.Add( ( string ) reader[ "Name" ] );
                }
                reader.Close();
            }

            try {
                foreach ( var tableName in tableNames ) {
                    // For example, MSysObjects gets "GRANT SELECT ON TABLE [MSysObjects] TO
                    // Administrateurs;", while a user table such as RelExp gets SELECT, INSERT,
                    // UPDATE, DELETE.
                    var rights = tableName.StartsWith( "MSys" ) ? "SELECT" : "SELECT, INSERT, UPDATE, DELETE";
                    var qryGrant = "GRANT " + rights + " ON TABLE [" + tableName + "] TO Administrateurs;";
                    using var cmdGrant = new OleDbCommand( qryGrant, conn );
                    cmdGrant.ExecuteNonQuery();
                }
            }
            catch ( Exception ex ) {
                // The first failing GRANT ends the loop; after the message and log entry, the
                // method returns before the last step and before UpdateDatabaseVersion, so the
                // stored version stays 3040.
                XtraMessageBox.Show( "Erreur lors de l'attribution des droits sur les tables." );
                Log.Warn().Message( "Erreur lors de l'attribution des droits sur les tables" ).Exception( ex ).Write();
                return;
            }
            OnStepExecuted( new() );

            conn.Close();

            UpdateDatabaseVersion( VersionNoTo );
        }
    }
}
