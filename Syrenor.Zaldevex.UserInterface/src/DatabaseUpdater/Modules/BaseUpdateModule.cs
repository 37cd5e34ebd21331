/*
 * Shared base for database update modules: each subclass states the version it starts from, the
 * version it reaches and how many steps it reports, and does its work in UpdateMethod. The base
 * reads the connection string once when built and gives subclasses OnStepExecuted to raise
 * StepExecuted after each step. It also writes the DatabaseVersionNo config row through the config
 * repository and runs GRANT statements over a given connection for lists of objects and groups.
 */
using System;
using System.Data.OleDb;
using NLog;
using Syrenor.Zaldevex.Common.Helpers;
using Syrenor.Zaldevex.Data.OleDb.ExtensionMethods;
using Syrenor.Zaldevex.Data.OleDb.Helpers;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;
using Syrenor.Lib.Winforms.DatabaseUpdater;

namespace Syrenor.Zaldevex.UserInterface.DatabaseUpdater.Modules
{
    public abstract class BaseUpdateModule : IUpdateModule
    {
        protected readonly string ConnectionString;
        protected readonly ISysConfigRepository SysConfigRepository;

        /// <summary>
        /// Database role names used as grantees in the GRANT statements built below;
        /// GrantMissingPermissions always grants to SysAdminGroupName.
        /// </summary>
        public const string PupilsGroupName = "Pupils";
        public const string LibrariansGroupName = "Librarians";
        public const string TeachersGroupName = "Teachers";
        public const string SysAdminGroupName = "SysAdmin";

        protected readonly ILogger Logger;

        public abstract int VersionNoFrom { get; }

        public abstract string VersionNoTo { get; }

        /// <summary>
        /// Update203To2662 and Update2722To2730 each return the count of OnStepExecuted calls their
        /// UpdateMethod makes, 3 and 8.
        /// </summary>
        public abstract int StepCount { get; }

        // ReSharper disable once EventNeverSubscribedTo.Global
        public event EventHandler StepExecuted;


        /// <summary>
        /// Execute UpdateMethod
        /// </summary>
        public abstract void UpdateMethod();

        protected BaseUpdateModule(ISysConfigRepository sysConfigRepository)
        {
            // The connection string is fetched once here, so each module opens its connections
            // with the value current at construction.
            ConnectionString = ConnectionHelper.GetConnectionString();
            SysConfigRepository = sysConfigRepository;
            Logger = LogManager.GetCurrentClassLogger();
        }

        // Wrap event invocations inside a protected virtual method
        // to allow derived classes to override the event invocation behavior
        protected virtual void OnStepExecuted(EventArgs e)
        {
            StepExecuted?.Invoke(this, e);
        }

        /// <summary>
        /// Update or Insert Database Version
        /// </summary>
        /// <param name="versionTo"></param>
        protected void InsertUpdateDatabaseVersion(string versionTo)
        {

            // Insert is tried first; if it throws for any reason, not only because the row already
            // exists, the same value is written with Update instead, and an exception from Update
            // propagates.
            try
            {
                InsertDatabaseVersion(versionTo);
            }
            catch (Exception)
            {
                UpdateDatabaseVersion(versionTo);
            }
        }

        /// <summary>
        /// Insert Database Version
        /// </summary>
        /// <param name="versionTo"></param>
        protected void InsertDatabaseVersion(string versionTo)
        {
            var sysConfig = new SysConfig
            {
                ConfigCode = "DatabaseVersionNo",
                ConfigValue = versionTo
            };
            SysConfigRepository.Insert(sysConfig);
        }

        /// <summary>
        /// Update Database Version
        /// </summary>
        /// <param name="versionTo"></param>
        protected void UpdateDatabaseVersion(string versionTo)
        {
            var sysConfig = new SysConfig
            {
                ConfigCode = "DatabaseVersionNo",
                ConfigValue = versionTo
            };
            SysConfigRepository.Update(sysConfig);
        }

        /// <summary>
        /// Grant missing Permissions
        /// </summary>
        /// <param name="objectNames"></param>
        /// <param name="con"></param>
        protected void GrantMissingPermissions(string[] objectNames, OleDbConnection con)
        {
            try
            {
                // The first GRANT that fails is logged and rethrown, which stops the loop; grants
                // already run for earlier names are not undone here.
                foreach (var objectName in objectNames)
                {
                    // Every object, also one whose name starts with "Tbl", is granted as a table.
                    var commandText = "GRANT SELECT, UPDATE, INSERT, DELETE ON TABLE::" + objectName + " TO " + SysAdminGroupName;
                    using (var command = new OleDbCommand(commandText, con))
                    {
                        command.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception e)
            {
                LoggingHelper.LogWarning(e, "Error granting missing permissions");
                throw;
            }
        }
        
        /// <summary>
        /// Grant Permissions
        /// </summary>
        /// <param name="objectNames"></param>
        /// <param name="groupNames"></param>
        /// <param name="con"></param>
        protected void GrantPermissions(string[] objectNames, string[] groupNames, OleDbConnection con)
        {
            // Groups form the outer loop and objects the inner one, so two groups and three
            // objects run six GRANT statements, first group 1 with each object, then group 2.
            foreach (var groupName in groupNames)
            {
                foreach (var objectName in objectNames)
                {
                    try
                    {
                        var commandText = "GRANT SELECT, UPDATE, INSERT, DELETE ON TABLE::" + objectName + " TO " + groupName;
                        using (var command = new OleDbCommand(commandText, con))
                        {
                            command.ExecuteNonQuery();
                        }
                    }
                    catch (Exception e)
                    {
                        // The message names both the group and the object, then the exception is
                        // rethrown, so the remaining pairs are not attempted.
                        LoggingHelper.LogWarning(e, "Error granting the permissions <" + groupName + "> for <" + objectName);
                        throw;
                    }
                }
            }
        }
    }
}
