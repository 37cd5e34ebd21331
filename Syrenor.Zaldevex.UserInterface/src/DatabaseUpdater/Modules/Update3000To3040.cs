/*
 * Moves a database from version 3000 to 3040 in two reported steps over one OleDb connection. The
 * first step drops the tt_CreateMetadataTables procedure and gives MetaDataProfile.MetaDataType
 * the type CHAR(1) with a default of 'T'. The second step acts only when SysConfig's DatabaseMode
 * is "Read-Only Database": it then copies the first language from vw.Languages into SysConfig's
 * InLocale and Displaying. The version "3040" is recorded after the connection is closed.
 */
#region NameSpaces

using Syrenor.Zaldevex.Data.OleDb.ExtensionMethods;
using Syrenor.Zaldevex.Interfaces;

using System;
using System.Data.OleDb;

using DbCommandExtensionMethods = Syrenor.Zaldevex.Data.OleDb.ExtensionMethods.DbCommandExtensionMethods;

#endregion


namespace Syrenor.Zaldevex.UserInterface.DatabaseUpdater.Modules
{
    /// <summary>
    /// Class Update3000To3040.
    /// </summary>
    /// <seealso cref="Syrenor.Zaldevex.UserInterface.DatabaseUpdater.Modules.BaseUpdateModule" />
    public class Update3000To3040 : BaseUpdateModule
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Update3000To3040" /> class.
        /// </summary>
        /// <param name="sysConfigRepository">The system configuration repository.</param>
        public Update3000To3040(Interfaces.Data.ISysConfigRepository sysConfigRepository) : base(sysConfigRepository)
        {
        }

        #endregion


        #region Properties and Indexers

        /// <summary>
        /// Gets the version number to update from.
        /// </summary>
        /// <value>The version number to update from.</value>
        public override int VersionNoFrom => 3000;

        /// <summary>
        /// Gets the version number to update to.
        /// </summary>
        /// <value>The version number to update to.</value>
        public override string VersionNoTo => 3040.ToString("0");

        /// <summary>
        /// Gets the step count.
        /// </summary>
        /// <value>The step count.</value>
        public override int StepCount => 2;

        #endregion


        #region Methods

        /// <summary>
        /// Executes the non query no error.
        /// </summary>
        /// <param name="command">The command.</param>
        private void executeNonQueryNoError(OleDbCommand command) =>
            command.ExecuteNonQueryNoError();

        /// <summary>
        /// Updates the method.
        /// </summary>
        public override void UpdateMethod()
        {
            // Both steps share this connection; UpdateDatabaseVersion runs only after the
            // connection has been disposed without an exception.
            using (OleDbConnection connection = new OleDbConnection(this.ConnectionString))
            {
                connection.Open();
                string cmdText1 = "DROP PROCEDURE [tt_CreateMetadataTables];";
                using (OleDbCommand cmd1 = new OleDbCommand(cmdText1, connection))
                {
                    executeNonQueryNoError(cmd1);
                }

                string cmdText2 = "ALTER TABLE [MetaDataProfile] ALTER COLUMN [MetaDataType] CHAR(1) DEFAULT 'T';";
                using (OleDbCommand cmd2 = new OleDbCommand(cmdText2, connection))
                {
                    executeNonQueryNoError(cmd2);
                }
                OnStepExecuted(new EventArgs());

                string sSQL = "SELECT [vw.Languages].[Id], [vw.Languages].[Name], [vw.Languages].[ISO639], [vw.Languages].[LanguageVariant] FROM [vw.Languages]";
                // The ? placeholders are positional and OleDb ignores the names given to
                // AddWithValue, so InLocale must be added before Displaying. The statement has no
                // WHERE clause, so every SysConfig row receives the two values.
                string sUpdateSQL = "UPDATE [SysConfig] SET [InLocale]=?, [Displaying]=?;";
                string sCheckSQL = "SELECT [Value] FROM [SysConfig] WHERE [Name]='DatabaseMode'";
                string sInLocale = string.Empty;
                string sDisplaying = string.Empty;

                // ExecuteScalar gives the Value of the first DatabaseMode row; if there is no such
                // row it returns null, which compares unequal and leaves isReadOnly false.
                bool isReadOnly;
                using (OleDbCommand command2010 = new OleDbCommand(sCheckSQL, connection))
                {
                    isReadOnly = (string)command2010.ExecuteScalar() == "Read-Only Database";
                }
                if (isReadOnly)
                {
                    using (OleDbCommand cmd21 = new OleDbCommand(sSQL, connection))
                    {
                        OleDbDataReader reader = cmd21.ExecuteReader();
                        // Only the first row from vw.Languages is used, and the query has no ORDER
                        // BY, so which language comes first depends on the database. With no rows,
                        // both strings stay empty.
                        if (reader.Read())
                        {
                            sInLocale = (string)reader["ISO639"];
                            sDisplaying = (string)reader["Name"];
                        }
                        reader.Close();
                    }
                    // The update runs only when an ISO639 code was found; otherwise SysConfig is
                    // left unchanged.
                    if (!string.IsNullOrEmpty(sInLocale))
                    {
                        using (OleDbCommand cmd22 = new OleDbCommand(sUpdateSQL, connection))
                        {
                            cmd22.Parameters.AddWithValue("@InLocale", (object)sInLocale);
                            cmd22.Parameters.AddWithValue("@Displaying", (object)sDisplaying);
                            // Unlike the other statements here, this one calls ExecuteNonQuery
                            // directly, so an exception from it leaves UpdateMethod before the
                            // version is recorded.
                            cmd22.ExecuteNonQuery();
                        }
                    }
                }
                OnStepExecuted(new EventArgs());
            }
            // Records "3040" from VersionNoTo.
            this.UpdateDatabaseVersion(VersionNoTo);
        }

        #endregion
    }
}
