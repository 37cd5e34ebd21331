/*
 * Moves a database from version 2950 to 3000 by running a fixed sequence of schema and data
 * statements over OleDb, then records the new version through the base class. UpdateMethod first
 * makes sure the role and user named by IdentStrings exist, using the user account repository. It
 * then drops columns and keys, adds IsDeleted/Updated and checklist columns, creates views,
 * procedures and functions, seeds lookup rows and rebuilds the CheckList contents. Each group of
 * statements ends with one OnStepExecuted call, and there are exactly 36, matching StepCount, so
 * adding or removing a call means changing StepCount too. Later statements use columns and objects
 * that earlier ones create, so the order of the groups matters.
 */
#region NameSpaces

using Syrenor.Zaldevex.Common.Helpers;
using Syrenor.Zaldevex.Data.OleDb.ExtensionMethods;
using Syrenor.Zaldevex.Interfaces;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;
using Syrenor.Lib.Common.Extensions;

using System;
using System.Collections.Generic;
using System.Data.OleDb;

using DbCommandExtensionMethods = Syrenor.Zaldevex.Data.OleDb.ExtensionMethods.DbCommandExtensionMethods;

#endregion


namespace Syrenor.Zaldevex.UserInterface.DatabaseUpdater.Modules
{
    /// <summary>
    /// Class Update2950To3000.
    /// </summary>
    /// <seealso cref="Syrenor.Zaldevex.UserInterface.DatabaseUpdater.Modules.BaseUpdateModule" />
    public class Update2950To3000 : BaseUpdateModule
    {
        #region Fields

        /// <summary>
        /// The user account repository.
        /// </summary>
        private readonly IUserAccountRepository userAccountRepository;

        #endregion


        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Update2950To3000" /> class.
        /// </summary>
        /// <param name="sysConfigRepository">The system configuration repository.</param>
        /// <param name="userAccountRepository">The user account repository.</param>
        public Update2950To3000(ISysConfigRepository sysConfigRepository,
            IUserAccountRepository userAccountRepository) : base(sysConfigRepository)
        {
            // Stored without a null check; it is used only at the start of UpdateMethod, to check
            // for and create the role and user before any SQL runs.
            this.userAccountRepository = userAccountRepository;
        }

        #endregion


        #region Properties and Indexers

        /// <summary>
        /// Gets the version number to update from.
        /// </summary>
        /// <value>The version number to update from.</value>
        public override int VersionNoFrom => 2950;

        /// <summary>
        /// Gets the version number to update to.
        /// </summary>
        /// <value>The version number to update to.</value>
        public override string VersionNoTo => 3000.ToString("0");

        /// <summary>
        /// Gets the step count.
        /// </summary>
        /// <value>The step count.</value>
        public override int StepCount => 36;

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
            // This group is granted rights, along with the usual three, only on
            // CheckListRepeatPeriod and vw.CheckListNonRepeat; every other grant in this method
            // leaves it out.
            string PermissionGroupImis = "IMIS";

            // Main connection for almost every statement; it stays open until the last step, and
            // UpdateDatabaseVersion is called only after it has been disposed.
            using (OleDbConnection connection = new OleDbConnection(this.ConnectionString))
            {
                connection.Open();
                // The role is created only when it is missing, so a rerun on a database that
                // already has it goes straight on to the user check.
                bool roleExists = userAccountRepository.RoleExists(IdentStrings.TridionRole);
                if (!roleExists)
                {
                    userAccountRepository.CreateRole(IdentStrings.TridionRole);
                }
                OnStepExecuted(new EventArgs());
                // A newly created user is added to the Administrators group, while an existing
                // user is left untouched and its group membership is not checked. Both arguments
                // passed to Create are the same identifier.
                bool userExists = userAccountRepository.UserExists(IdentStrings.TridionUser);
                if (!userExists)
                {
                    userAccountRepository.Create(IdentStrings.TridionUser, IdentStrings.TridionUser);
                    userAccountRepository.AddToRole(IdentStrings.TridionUser, DatabaseInterface.Administrators);
                }
                OnStepExecuted(new EventArgs());

                // A second connection runs the column drops and the IsDeleted/Updated pass, and is
                // disposed before the remaining statements continue on the first connection.
                using (OleDbConnection connection2 = new OleDbConnection(this.ConnectionString))
                {
                    connection2.Open();
                    // Removes SortOrder from ConceptGroup and ConceptSources, running each drop as
                    // its own command.
                    string[] array = new string[] { "ALTER TABLE [ConceptGroup] DROP COLUMN [SortOrder];", "ALTER TABLE [ConceptSources] DROP COLUMN [SortOrder];" };
                    foreach (string cmdText3 in array)
                    {
                        using (OleDbCommand cmd = new OleDbCommand(cmdText3, connection2))
                        {
                            executeNonQueryNoError(cmd);
                        }
                    }
                    OnStepExecuted(new EventArgs());

                    // Add missing Updated & IsDeleted columns
                    string cmdText5 = "SELECT Tridata.MSysObjects.Name FROM Tridata.MSysObjects WHERE Left([Name],1)<>'~' And Left([Name],4)<>'Msys' And Tridata.MSysObjects.Type=1 And Tridata.MSysObjects.Name Not In ('ABAScriptingLanguages','AreaMetadata','CompareMap','DataFields','FieldMetadata','Languages','VersionInformation') Order By Tridata.MSysObjects.Name;";
                    // The query above keeps Tridata.MSysObjects entries of Type 1 whose names
                    // start with neither '~' nor 'Msys', and excludes the seven listed tables. It
                    // returns the names in order, and they fill this list.
                    List<string> list = new List<string>();
                    using (OleDbCommand cmd2 = new OleDbCommand(cmdText5, connection2))
                    {
                        // All names are read into the list, and the reader is closed, before any
                        // ALTER runs, because a connection that is serving an open data reader
                        // cannot run other commands. If no objects match, the list stays empty and
                        // the loop below does nothing.
                        OleDbDataReader reader = cmd2.ExecuteReader();
                        while (reader.Read())
                        {
                            string value = (string)reader["Name"];
                            list.Add(value);
                        }
                        reader.Close();
                    }
                    foreach (string item in list)
                    {
                        // A name containing ']' would end the bracketed identifier early in the
                        // concatenated ALTER, so such tables are skipped rather than altered.
                        if (item.Contains("]"))
                        {
                            continue;
                        }
                        // Tables whose names start with "tt_" get an INT IsDeleted column and all
                        // others get a BIT. For "tt_Foo" the statement is ALTER TABLE [tt_Foo] ADD
                        // [IsDeleted] INT, [Updated] DATETIME; for "Plant" it is the same with
                        // BIT.
                        string str = (item.StartsWith("tt_") ? "INT" : "BIT");
                        string cmdText6 = "ALTER TABLE [" + item + "] ADD [IsDeleted] " + str + ", [Updated] DATETIME;";
                        using (OleDbCommand cmd3 = new OleDbCommand(cmdText6, connection2))
                        {
                            // A table that already has IsDeleted or Updated makes this statement
                            // fail, and the failure is ignored like the other schema changes here.
                            executeNonQueryNoError(cmd3);
                        }
                    }
                    OnStepExecuted(new EventArgs());
                }
                // Drops the three intermediate tables that the tt_CreateMetadataTables procedure
                // defines, plus VersionInformation, which the column pass above excluded by name.
                string[] array2 = new string[] { "tt_AreaMetadata", "tt_FieldMetadata", "tt_Languages", "VersionInformation" };
                foreach (string text7 in array2)
                {
                    string cmdText7 = "DROP TABLE [" + text7 + "];";
                    using (OleDbCommand cmd4 = new OleDbCommand(cmdText7, connection))
                    {
                        executeNonQueryNoError(cmd4);
                    }
                }
                OnStepExecuted(new EventArgs());
                // Defines tt_CreateMetadataTables, which creates tt_Languages, tt_AreaMetadata and
                // tt_FieldMetadata. The same string is run again near the end, after the procedure
                // is dropped, so any change to the procedure text belongs here.
                string cmdText8 = "CREATE PROCEDURE [tt_CreateMetadataTables]\r\n\tAS\r\n\t-- ****\r\n\t-- **** Create intermediate tables\r\n\t-- ****\r\n\tCREATE TABLE [tt_Languages] (\r\n\t\t[RecordId]\t\tINT, \r\n\t\t[Name]\t\t\tVARCHAR(255),\r\n\t\t[ISO639]\t\tCHAR(2),\r\n\t\t[LanguageVariant]\tVARCHAR(20),\r\n\t\t[IsDeleted]\t\tINT\r\n\t);\r\n\tCREATE TABLE [tt_AreaMetadata] (\r\n\t\t[RecordId]\t\tINT, \r\n\t\t[AreaNo]\t\tINT,\r\n\t\t[Description]\t\tVARCHAR(255),\r\n\t\t[MetadataType]\t\tCHAR(1) DEFAULT 'T',\r\n\t\t[MaxLength]\t\tINT,\r\n\t\t[IsDeleted]\t\tINT\r\n\t);\r\n\tCREATE TABLE [tt_FieldMetadata] (\r\n\t\t[RecordId]\t\tINT,\r\n\t\t[FieldNo]\t\tINT,\r\n\t\t[MetadataDisplay]\tVARCHAR(20),\r\n\t\t[MetadataAlternative]\tVARCHAR(20),\r\n\t\t[MetadataStyle]\t\tVARCHAR(20),\r\n\t\t[IsDeleted]\tINT\r\n\t);\r\nEND;\r\nGO";
                using (OleDbCommand cmd5 = new OleDbCommand(cmdText8, connection))
                {
                    executeNonQueryNoError(cmd5);
                }
                // GrantPermissions from the base class receives the object names, the groups to
                // grant to and the open connection; every object created below follows the same
                // pattern.
                GrantPermissions(new string[] { "tt_CreateMetadataTables" }, new string[] { IdentStrings.TridionRole, DatabaseInterface.Writers,
                     DatabaseInterface.Administrators}, connection);
                OnStepExecuted(new EventArgs());

                // View over CheckListRepeatPeriod that lists only the codes and descriptions of
                // rows where IsDeleted is FALSE.
                string cmdText9 = "CREATE VIEW [CheckListRepeatPeriodList] AS SELECT RepeatPeriodCode, Description FROM CheckListRepeatPeriod WHERE IsDeleted=FALSE;";
                using (OleDbCommand cmd6 = new OleDbCommand(cmdText9, connection))
                {
                    executeNonQueryNoError(cmd6);
                }
                GrantPermissions(new string[] { "CheckListRepeatPeriodList" }, new string[] { IdentStrings.TridionRole, DatabaseInterface.Writers,
                     DatabaseInterface.Administrators}, connection);
                OnStepExecuted(new EventArgs());

                // Ten repeat periods with SortOrder 1 to 10. The first five set DaysToAdd (Once 0,
                // Daily 1, Weekly 7, Biweekly 14, Triweekly 21) and the rest set MonthsToAdd
                // (Monthly 1 up to Annually 12); the property that is not set keeps the model's
                // default.
                CheckListRepeatPeriod[] array3 = new CheckListRepeatPeriod[10]
                {
                    new CheckListRepeatPeriod { RepeatPeriodCode = "Once", Description = "Once", DaysToAdd = 0, SortOrder = 1 },
                    new CheckListRepeatPeriod { RepeatPeriodCode = "Daily", Description = "Daily", DaysToAdd = 1, SortOrder = 2 },
                    new CheckListRepeatPeriod { RepeatPeriodCode = "Weekly", Description = "Weekly", DaysToAdd = 7, SortOrder = 3 },
                    new CheckListRepeatPeriod { RepeatPeriodCode = "Biweekly", Description = "Every two weeks", DaysToAdd = 14, SortOrder = 4 },
                    new CheckListRepeatPeriod { RepeatPeriodCode = "Triweekly", Description = "Every three weeks", DaysToAdd = 21, SortOrder = 5 },
                    new CheckListRepeatPeriod { RepeatPeriodCode = "Monthly", Description = "Monthly", MonthsToAdd = 1, SortOrder = 6 },
                    new CheckListRepeatPeriod { RepeatPeriodCode = "Bimonthly", Description = "Every two months", MonthsToAdd = 2, SortOrder = 7 },
                    new CheckListRepeatPeriod { RepeatPeriodCode = "Quarterly", Description = "Every three months (Quarterly)", MonthsToAdd = 3, SortOrder = 8 },
                    new CheckListRepeatPeriod { RepeatPeriodCode = "Biannual", Description = "Every six Months (Biannually)", MonthsToAdd = 6, SortOrder = 9 },
                    new CheckListRepeatPeriod { RepeatPeriodCode = "Annually", Description = "Annually", MonthsToAdd = 12, SortOrder = 10 }
                };

                foreach (CheckListRepeatPeriod entity in array3)
                {
                    // OleDb binds parameters by position rather than by name, so the AddWithValue
                    // calls below must stay in the same order as the VALUES list. Each period is
                    // inserted with its own command, with IsDeleted false and UpdatedBy "System".
                    string cmdText10 = "INSERT INTO [CheckListRepeatPeriod] ([RepeatPeriodCode], [Description], [DaysToAdd], [MonthsToAdd], [SortOrder], [IsDeleted], [Updated], [UpdatedBy]) VALUES (@RepeatPeriodCode, @Description, @DaysToAdd, @MonthsToAdd, @SortOrder, @IsDeleted, @Updated, @UpdatedBy);";
                    using (OleDbCommand cmd7 = new OleDbCommand(cmdText10, connection))
                    {
                        cmd7.Parameters.AddWithValue("@RepeatPeriodCode", entity.RepeatPeriodCode);
                        cmd7.Parameters.AddWithValue("@Description", entity.Description);
                        cmd7.Parameters.AddWithValue("@DaysToAdd", entity.DaysToAdd);
                        cmd7.Parameters.AddWithValue("@MonthsToAdd", entity.MonthsToAdd);
                        cmd7.Parameters.AddWithValue("@SortOrder", entity.SortOrder);
                        cmd7.Parameters.AddWithValue("@IsDeleted", false);
                        // The timestamp is local time passed through
                        // GetDateTimeWithoutMilliseconds. Each row makes its own call, so the rows
                        // can differ by the time that passes between inserts.
                        cmd7.Parameters.AddWithValue("@Updated", DateTime.Now.GetDateTimeWithoutMilliseconds());
                        cmd7.Parameters.AddWithValue("@UpdatedBy", "System");
                        executeNonQueryNoError(cmd7);
                    }
                }
                OnStepExecuted(new EventArgs());

                string cmdText11 = "ALTER TABLE [AbraScriptingLanguages] DROP COLUMN [ExportProcedure];";
                using (OleDbCommand cmd8 = new OleDbCommand(cmdText11, connection))
                {
                    executeNonQueryNoError(cmd8);
                }
                // After ExportProcedure is dropped from AbraScriptingLanguages, this grants rights
                // on the CheckListRepeatPeriod table to four groups, including the local IMIS
                // group.
                GrantPermissions(new string[] { "CheckListRepeatPeriod" }, new string[] { PermissionGroupImis, IdentStrings.TridionRole, DatabaseInterface.Writers,
                     DatabaseInterface.Administrators}, connection);
                OnStepExecuted(new EventArgs());

                // The view names are concatenated without brackets, which works only because none
                // of these three names contains spaces or special characters.
                string[] array4 = new string[3] { "vw_PageWidgetCheckList", "vw_UserWidgetCheckList", "vw_CheckList" };
                foreach (string str2 in array4)
                {
                    string cmdText12 = "DROP VIEW " + str2;
                    using (OleDbCommand cmd9 = new OleDbCommand(cmdText12, connection))
                    {
                        cmd9.ExecuteNonQueryNoError();
                    }
                }
                OnStepExecuted(new EventArgs());
                // Removes ten named foreign keys from the desktop and tab-sheet tables, one
                // command each, in the order listed.
                string[] array5 = new string[10]
                {
                    "ALTER TABLE [DesktopTop] DROP FOREIGN KEY [DesktopTopFrame.Get];",
                    "ALTER TABLE [DesktopCenterLeft] DROP FOREIGN KEY [DesktopCenterLeftFrame.Get];",
                    "ALTER TABLE [DesktopCenterRight] DROP FOREIGN KEY [DesktopCenterRightFrame.Get];",
                    "ALTER TABLE [DesktopBottomLeft] DROP FOREIGN KEY [DesktopBottomLeftFrame.Get];",
                    "ALTER TABLE [DesktopBottomRight] DROP FOREIGN KEY [DesktopBottomRightFrame.Get];",
                    "ALTER TABLE [Desktop1CenterTop] DROP FOREIGN KEY [Desktop1CenterTopFrame.Get];",
                    "ALTER TABLE [Desktop1CenterBottom] DROP FOREIGN KEY [Desktop1CenterBottomFrame.Get];",
                    "ALTER TABLE [Desktop1BottomLeft] DROP FOREIGN KEY [Desktop1BottomLeftFrame.Get];",
                    "ALTER TABLE [Desktop1BottomRight] DROP FOREIGN KEY [Desktop1BottomRightFrame.Get];",
                    "ALTER TABLE [DefaultTopTabSheet] DROP FOREIGN KEY [DefaultTopTabSheetFrame.Get];"
                };
                foreach (string cmdText13 in array5)
                {
                    using (OleDbCommand cmd10 = new OleDbCommand(cmdText13, connection))
                    {
                        executeNonQueryNoError(cmd10);
                    }
                }
                OnStepExecuted(new EventArgs());

                // Adds a single "Done" status with sort order 8 and DefaultFlag false. The
                // parameter named @Description fills the StatusText column, and because OleDb
                // binds by position only the order of the calls matters.
                string cmdText40 = "INSERT INTO [CheckListStatus] ([Code], [StatusText], [DefaultFlag], [SortOrder], [IsDeleted], [Updated], [UpdatedBy]) VALUES (@Code, @Description, @DefaultFlag, @SortOrder, @IsDeleted, @Updated, @UpdatedBy);";
                using (OleDbCommand cmd37 = new OleDbCommand(cmdText40, connection))
                {
                    cmd37.Parameters.AddWithValue("@Code", "Done");
                    cmd37.Parameters.AddWithValue("@Description", "Done");
                    cmd37.Parameters.AddWithValue("@DefaultFlag", false);
                    cmd37.Parameters.AddWithValue("@SortOrder", 8);
                    cmd37.Parameters.AddWithValue("@IsDeleted", false);
                    // This row's Updated value comes from UtcNow, whereas the repeat-period and
                    // CheckList rows in this method use local Now.
                    cmd37.Parameters.AddWithValue("@Updated", DateTime.UtcNow.GetDateTimeWithoutMilliseconds());
                    cmd37.Parameters.AddWithValue("@UpdatedBy", "System");
                    executeNonQueryNoError(cmd37);
                }
                OnStepExecuted(new EventArgs());

                // Adds a Checklist column to both widget list tables; the copy statements further
                // down write into these columns, so this must run first.
                string[] array8 = new string[2] { "ALTER TABLE [PageWidgetList] ADD COLUMN [Checklist] VARCHAR(255);", "ALTER TABLE [UserWidgetList] ADD COLUMN [Checklist] VARCHAR(255);" };
                foreach (string cmdText41 in array8)
                {
                    using (OleDbCommand cmd38 = new OleDbCommand(cmdText41, connection))
                    {
                        executeNonQueryNoError(cmd38);
                    }
                }
                OnStepExecuted(new EventArgs());

                // Both frame tables drop the ToolTipTitle.Get constraint before their ToolTipTitle
                // column is changed to VARCHAR(255) in the next step.
                string cmdText14 = "ALTER TABLE [PageWidgetFrame] DROP CONSTRAINT [ToolTipTitle.Get];";
                using (OleDbCommand cmd11 = new OleDbCommand(cmdText14, connection))
                {
                    cmd11.ExecuteNonQueryNoError();
                }
                string cmdText15 = "ALTER TABLE [UserWidgetFrame] DROP CONSTRAINT [ToolTipTitle.Get];";
                using (OleDbCommand cmd12 = new OleDbCommand(cmdText15, connection))
                {
                    cmd12.ExecuteNonQueryNoError();
                }
                OnStepExecuted(new EventArgs());

                // Changes ToolTipTitle on both frame tables to VARCHAR(255), one statement per
                // table.
                string[] array9 = new string[2] { "ALTER TABLE [PageWidgetFrame] ALTER COLUMN [ToolTipTitle] VARCHAR(255);", "ALTER TABLE [UserWidgetFrame] ALTER COLUMN [ToolTipTitle] VARCHAR(255);" };
                foreach (string cmdText42 in array9)
                {
                    using (OleDbCommand cmd39 = new OleDbCommand(cmdText42, connection))
                    {
                        executeNonQueryNoError(cmd39);
                    }
                }
                OnStepExecuted(new EventArgs());

                // For each frame joined by Id to its list rows, copies the frame's ToolTipTitle,
                // as text, into the list row's Checklist column. Only frames with a non-null
                // Checklist and list rows with Id above zero are updated; the UserWidget statement
                // that follows does the same for the user tables.
                string cmdText16 = "UPDATE [PageWidgetFrame] INNER JOIN [PageWidgetList] ON [PageWidgetFrame].[Id] = [PageWidgetList].[PageWidgetFrameId] SET [PageWidgetList].[Checklist] = CStr([ToolTipTitle]) WHERE ([PageWidgetFrame].[Checklist] Is Not Null And [PageWidgetList].[Id]>0);";
                using (OleDbCommand cmd13 = new OleDbCommand(cmdText16, connection))
                {
                    cmd13.ExecuteNonQueryNoError();
                }
                string cmdText17 = "UPDATE [UserWidgetFrame] INNER JOIN [UserWidgetList] ON [UserWidgetFrame].[Id] = [UserWidgetList].[UserWidgetFrameId] SET [UserWidgetList].[Checklist] = CStr([ToolTipTitle]) WHERE ([UserWidgetFrame].[Checklist] Is Not Null And [UserWidgetList].[Id]>0);";
                using (OleDbCommand cmd14 = new OleDbCommand(cmdText17, connection))
                {
                    cmd14.ExecuteNonQueryNoError();
                }
                OnStepExecuted(new EventArgs());

                // RepeatPeriodCode is added on its own as a separate step; the later UPDATE that
                // sets 'Once', and the views that filter on this column, depend on it.
                string cmdText43 = "ALTER TABLE [CheckList] ADD COLUMN [RepeatPeriodCode] VARCHAR(20);";
                using (OleDbCommand cmd40 = new OleDbCommand(cmdText43, connection))
                {
                    executeNonQueryNoError(cmd40);
                }
                OnStepExecuted(new EventArgs());

                // Adds eight task columns to CheckList, one statement each. The views created
                // later read these columns, and the last step fills Status.
                string[] array10 = new string[8]
                {
                    "ALTER TABLE [CheckList] ADD COLUMN [AssignedTo] VARCHAR(50);",
                    "ALTER TABLE [CheckList] ADD COLUMN [StartDate] DATETIME;",
                    "ALTER TABLE [CheckList] ADD COLUMN [DueDate] DATETIME;",
                    "ALTER TABLE [CheckList] ADD COLUMN [Priority] INT;",
                    "ALTER TABLE [CheckList] ADD COLUMN [Status] VARCHAR(20);",
                    "ALTER TABLE [CheckList] ADD COLUMN [Note] MEMO;",
                    "ALTER TABLE [CheckList] ADD COLUMN [PartNo] INT;",
                    "ALTER TABLE [CheckList] ADD COLUMN [FieldNo] INT;"
                };
                foreach (string cmdText44 in array10)
                {
                    using (OleDbCommand cmd41 = new OleDbCommand(cmdText44, connection))
                    {
                        executeNonQueryNoError(cmd41);
                    }
                }
                OnStepExecuted(new EventArgs());

                // Gives every CheckList row that has no StartDate the same fixed date, and leaves
                // rows that already have one unchanged. This is the only parameter in the
                // statement, so its position is not a concern.
                string cmdText45 = "UPDATE [CheckList] SET [StartDate]=@StartDate WHERE [StartDate] IS NULL;";
                using (OleDbCommand cmd42 = new OleDbCommand(cmdText45, connection))
                {
                    cmd42.Parameters.AddWithValue("@StartDate", new DateTime(2004, 1, 1));
                    executeNonQueryNoError(cmd42);
                }
                OnStepExecuted(new EventArgs());

                // CheckListHistory gets RepeatPeriodCode, StartDate and DueDate;
                // vw.CheckListStatus later counts history rows by RepeatPeriodCode.
                string[] array11 = new string[3]
                {
                    "ALTER TABLE [CheckListHistory] ADD COLUMN [RepeatPeriodCode] VARCHAR(20);",
                    "ALTER TABLE [CheckListHistory] ADD COLUMN [StartDate] DATETIME;",
                    "ALTER TABLE [CheckListHistory] ADD COLUMN [DueDate] DATETIME;"
                };
                foreach (string cmdText46 in array11)
                {
                    using (OleDbCommand cmd43 = new OleDbCommand(cmdText46, connection))
                    {
                        executeNonQueryNoError(cmd43);
                    }
                }
                OnStepExecuted(new EventArgs());

                // Procedure that handles Plant and then CitesAppendix: for each, it calls
                // tt_CreateSearchView with that table name only when Attribute has at least one
                // active row whose TableRef equals it.
                string cmdText18 = "CREATE PROCEDURE [tt_CreateDefautltSearchViews]\r\nAS\r\n\tDECLARE @TableName As String;\r\n\r\n\t-- Create defaut views for each record indexing profile\r\n\tSET @TableName = 'Plant';\r\n\tIF ((SELECT COUNT(*) FROM [Attribute] WHERE [Active]=TRUE AND [TableRef]=@TableName)>0)\r\n\t\tEXEC tt_CreateSearchView @TableName;\r\n\t-- Create defaut views for each record indexing profile\r\n\tSET @TableName = 'CitesAppendix';\r\n\tIF ((SELECT COUNT(*) FROM [Attribute] WHERE [Active]=TRUE AND [TableRef]=@TableName)>0)\r\n\t\tEXEC tt_CreateSearchView @TableName;\r\nGO;";
                using (OleDbCommand cmd15 = new OleDbCommand(cmdText18, connection))
                {
                    cmd15.ExecuteNonQueryNoError();
                }
                GrantPermissions(new string[] { "tt_CreateDefautltSearchViews" }, new string[] { IdentStrings.TridionRole, DatabaseInterface.Writers, DatabaseInterface.Administrators }, connection);
                OnStepExecuted(new EventArgs());

                // vw_CheckListAll is dropped and then recreated as SELECT * over CheckList;
                // dropping it first lets CREATE VIEW succeed on a database where the view already
                // exists.
                string cmdText47 = "DROP VIEW [vw_CheckListAll];";
                using (OleDbCommand cmd44 = new OleDbCommand(cmdText47, connection))
                {
                    executeNonQueryNoError(cmd44);
                }
                OnStepExecuted(new EventArgs());

                string cmdText48 = "CREATE VIEW [vw_CheckListAll] AS SELECT * FROM [CheckList];";
                using (OleDbCommand cmd45 = new OleDbCommand(cmdText48, connection))
                {
                    executeNonQueryNoError(cmd45);
                }
                GrantPermissions(new string[] { "vw_CheckListAll" }, new string[] { DatabaseInterface.Writers, DatabaseInterface.Administrators }, connection);
                OnStepExecuted(new EventArgs());

                // Picks the user name for the new CheckList row. If the scalar read from
                // GroupUsers for Administrators is "dbo", the name becomes "Administrator";
                // otherwise it falls back to the UpdatedBy of a non-deleted CheckList row.
                string name = string.Empty;
                string cmdText20 = "SELECT UserName FROM GroupUsers WHERE [GroupName]='Administrators'";
                using (OleDbCommand cmd17 = new OleDbCommand(cmdText20, connection))
                {
                    // ExecuteScalar returns only the first column of the first row, so only one
                    // Administrators member is compared; with no rows it returns null, which is
                    // not equal to "dbo".
                    if ((string)cmd17.ExecuteScalar() == "dbo")
                    {
                        name = "Administrator";
                    }
                }
                // This fallback must read CheckList before the DELETE below empties it. If no
                // non-deleted row exists, ExecuteScalar returns null and name becomes null.
                if (string.IsNullOrEmpty(name))
                {
                    string cmdText21 = "SELECT [UpdatedBy] FROM [CheckList] WHERE [IsDeleted]=FALSE";
                    using (OleDbCommand cmd18 = new OleDbCommand(cmdText21, connection))
                    {
                        name = (string)cmd18.ExecuteScalar();
                    }
                }
                // Removes every existing CheckList row, so that afterwards the table holds only
                // the single row inserted next.
                string cmdText19 = "DELETE FROM [CheckList]";
                using (OleDbCommand cmd16 = new OleDbCommand(cmdText19, connection))
                {
                    cmd16.ExecuteNonQueryNoError();
                }
                // Seeds one "Create permissions" task on TableRef "Main" with sort order 99. It is
                // assigned to the name found above and stamped with the current user from
                // UserHelper. The insert does not set RepeatPeriodCode, which stays NULL until the
                // UPDATE that follows.
                string cmdText22 = "INSERT INTO [CheckList] ([AssignedTo], [TableRef], [Description], [SortOrder], [IsDeleted], [Updated], [UpdatedBy]) VALUES (@AssignedTo, @TableRef, @Description, @SortOrder, @IsDeleted, @Updated, @UpdatedBy)";
                using (OleDbCommand cmd19 = new OleDbCommand(cmdText22, connection))
                {
                    cmd19.Parameters.AddWithValue("@AssignedTo", name);
                    cmd19.Parameters.AddWithValue("@TableRef", "Main");
                    cmd19.Parameters.AddWithValue("@Description", "Create permissions");
                    cmd19.Parameters.AddWithValue("@SortOrder", 99);
                    cmd19.Parameters.AddWithValue("@IsDeleted", false);
                    cmd19.Parameters.AddWithValue("@Updated", DateTime.Now.GetDateTimeWithoutMilliseconds());
                    cmd19.Parameters.AddWithValue("@UpdatedBy", UserHelper.GetUserName());
                    executeNonQueryNoError(cmd19);
                }
                // Sets 'Once' on the seeded row and on any other row still lacking a code, which
                // is what makes that row appear in vw.CheckListNonRepeat.
                string cmdText23 = "UPDATE [CheckList] SET [RepeatPeriodCode]='Once' WHERE [RepeatPeriodCode] IS NULL;";
                using (OleDbCommand cmd20 = new OleDbCommand(cmdText23, connection))
                {
                    executeNonQueryNoError(cmd20);
                }
                // Grants rights on SYS_UPDATE_1A_ROLE to the TridionRole, Writers and
                // Administrators groups.
                GrantPermissions(new string[] { "SYS_UPDATE_1A_ROLE" }, new string[] { IdentStrings.TridionRole, DatabaseInterface.Writers,
                     DatabaseInterface.Administrators}, connection);
                OnStepExecuted(new EventArgs());
                // Drops the two widget checklist views once more, counted as a step of its own.
                string[] array6 = new string[2] { "vw_PageWidgetCheckList", "vw_UserWidgetCheckList" };
                foreach (string str3 in array6)
                {
                    string cmdText24 = "DROP VIEW " + str3;
                    using (OleDbCommand cmd21 = new OleDbCommand(cmdText24, connection))
                    {
                        executeNonQueryNoError(cmd21);
                    }
                }
                OnStepExecuted(new EventArgs());

                // The view text is built first but run only after the old vw.CheckListRepeat has
                // been dropped, so the new definition replaces any existing one. The view aliases
                // CheckList as Cl and includes every row, whether repeating or not.
                string cmdText28 = "CREATE VIEW [vw.CheckListRepeat] AS SELECT Cl.Id, Cl.[Priority], Cl.[RepeatPeriodCode], Cl.[AssignedTo], Cl.[DefaultFlag], Cl.[Description], Cl.[DueDate], Cl.[StartDate], Cl.[IsDeleted], Cl.[TableRef] FROM [CheckList] AS Cl;";
                string cmdText49 = "DROP VIEW [vw.CheckListRepeat];";
                using (OleDbCommand cmd46 = new OleDbCommand(cmdText49, connection))
                {
                    executeNonQueryNoError(cmd46);
                }
                using (OleDbCommand cmd25 = new OleDbCommand(cmdText28, connection))
                {
                    cmd25.ExecuteNonQueryNoError();
                }
                OnStepExecuted(new EventArgs());

                // Drops tt_CreateMetadataTables and runs the procedure text defined earlier again,
                // so the procedure ends up with that same definition.
                string cmdText50 = "DROP PROCEDURE [tt_CreateMetadataTables];";
                using (OleDbCommand cmd47 = new OleDbCommand(cmdText50, connection))
                {
                    executeNonQueryNoError(cmd47);
                }
                using (OleDbCommand cmd48 = new OleDbCommand(cmdText8, connection))
                {
                    cmd48.ExecuteNonQueryNoError();
                }
                OnStepExecuted(new EventArgs());

                // Removes ToolTipTitle from CheckList; none of the views created in this method
                // names that column.
                string cmdText25 = "ALTER TABLE [CheckList] DROP COLUMN [ToolTipTitle];";
                using (OleDbCommand cmd22 = new OleDbCommand(cmdText25, connection))
                {
                    cmd22.ExecuteNonQueryNoError();
                }
                OnStepExecuted(new EventArgs());

                // Creates fn_GetLatestDate from the text above and grants it to the same three
                // groups as the procedures.
                string cmdText26 = "CREATE FUNCTION [fn_GetLatestDate] (ByVal IncomingDate As DATETIME)\r\n\r\nRETURNS DATETIME\r\n\r\nAS\r\nBEGIN\r\n\r\n\tRETURN \r\n\t(\r\n\t\tSELECT (CAST(ChangedDate AS DATETIME) / 345) \r\n\t\tFROM OSUSR_3VN_USERS \r\n\t\tWHERE FULLNAME='DefaultScheduler'\r\n\r\n\t);\r\n\r\nEND;";
                using (OleDbCommand cmd23 = new OleDbCommand(cmdText26, connection))
                {
                    cmd23.ExecuteNonQueryNoError();
                }
                GrantPermissions(new string[] { "fn_GetLatestDate" }, new string[] { IdentStrings.TridionRole, DatabaseInterface.Writers, DatabaseInterface.Administrators }, connection);
                OnStepExecuted(new EventArgs());

                // View of the CheckList rows whose RepeatPeriodCode is 'Once', with the same
                // columns as vw.CheckListRepeat. Apart from CheckListRepeatPeriod, it is the only
                // object here that is also granted to the IMIS group.
                string cmdText29 = "CREATE VIEW [vw.CheckListNonRepeat] AS SELECT Id, [Priority], [RepeatPeriodCode], [AssignedTo], [DefaultFlag], [Description], [DueDate], [StartDate], [IsDeleted], [TableRef] FROM [CheckList] WHERE [RepeatPeriodCode]='Once';";
                using (OleDbCommand cmd26 = new OleDbCommand(cmdText29, connection))
                {
                    cmd26.ExecuteNonQueryNoError();
                }
                GrantPermissions(new string[] { "vw.CheckListNonRepeat" }, new string[] { PermissionGroupImis, IdentStrings.TridionRole, DatabaseInterface.Writers,
                     DatabaseInterface.Administrators }, connection);
                OnStepExecuted(new EventArgs());

                // Issues DROP TABLE against the object named vw.IMISRevisionDates, as a separate
                // step.
                string cmdText27 = "DROP TABLE [vw.IMISRevisionDates];";
                using (OleDbCommand cmd24 = new OleDbCommand(cmdText27, connection))
                {
                    cmd24.ExecuteNonQueryNoError();
                }
                OnStepExecuted(new EventArgs());

                // Seven function definitions are built here and run in three later steps.
                // fn_Attribute_GetLookupTable carries its own body. Each
                // fn_Attribute_GetLookupTableGroups function (with no suffix for 1, and suffixes 2
                // to 7 otherwise) returns fn_Attribute_GetLookupTableGroupn called with the table
                // name and its number.
                string cmdText32 = "CREATE FUNCTION [fn_Attribute_GetLookupTable] (@TableName As String)\r\n\r\n/*  Returns a delimited list of text values from the\r\n *  lookup table for a given table\r\n */\r\n\r\nRETURNS STRING\r\n//**STATIC//\r\nAS\r\nBEGIN \r\n'\r\nGPLFileAdd '..\\..\\AbaLib\\common\\ABAFunctions-101-lang-en.gpl'\r\nGPLFileAdd '..\\..\\AbaLib\\compatibility\\ABASharedFunctions-200.gpl'\r\n\r\nDim sResult, sLookupTable As String;\r\nConstant cSep As String = (Chr(182) & \" \");\r\n\r\nsResult = '';\r\nsLookupTable = Execute ('Return [LookupTable] From [tt_Attribute] Where [TableName]=\"' + @TableName + '\"');\r\nIf sLookupTable Is Not Null Then\r\n\tAddLocalField @TableName, 'String100', 'C';\r\n\tAddLocalField 'cs' & @TableName, 'String100', 'C';\r\n\tTriMessage 'Filtering out non-imaged ' & ParseLeft(@TableName, '_');\r\n\tsResult = 'Select [Value] From [' & @TableName & '] Where [DataId] In (Select Distinct [' & @TableName & '].[DataId] From [' & @TableName & '], [' & sLookupTable & '], [Image'] Where [' & @TableName & '].[Value]=[' & sLookupTable & '].[Value] And [' & @TableName & '].[DataId]=[Image'] & @TableName & '].[DataId]) And [' & @TableName & '].[FieldNo]=[' & sLookupTable & '].[FieldNo] And [' & @TableName & '].[DataId]>99999 And [' & sLookupTable & '].[Inactive] = False And [FieldNo]>0 And [Id]>0 Order By [' & sLookupTable & '].[SortOrder]';\r\n\tsResult = Execute (sResult);\r\n\r\n\tIf IsFalse (sResult) Then Return ('');\r\n\r\n\t-- We have a resulting recordset\r\n\twith (ExportedData) Do\r\n\t\t-- Loop through result\r\n\t\twhile (Not RecordsetEOF (sResult)) Do\r\n\t\t\t-- Get the data\r\n\t\t\tcs.\" & @TableName & \" = RecordsetNext (sResult);\r\n\r\n\t\t\t-- Check if we already have this value\r\n\t\t\tIf IsTrue (\" & @TableName & \" In (\" & @TableName & \".cs.\" & @TableName & \")) Then\r\n\t\t\t\t-- Concatenate the current value\r\n\t\t\t\t-- Adding a returned chr(13) first if neccessary\r\n\t\t\t\tIf (Not (\" & @TableName & \") = \"\") Then\r\n\t\t\t\t\t\" & @TableName & \" = \" & @TableName & \" & Chr(13);\r\n\r\n\t\t\t\t\" & @TableName & \" = \" & @TableName & \" & sCs.\" & @TableName & \";\r\n\t\t\t\tsCs.\" & @TableName & \" = '';\r\n\t\t\tEnd If;\r\n\t\tEnd While;\r\n\tEnd With;\r\nEnd If;\r\n\r\n-- Replace default separator\r\nsResult = Replace(\" & @TableName & \", Chr(13), cSep);\r\n\r\n-- Turn it into a string;\r\nsResult = sResult + \"\";\r\n\r\nReturn(sResult);\r\n'\r\nEND;";
                string cmdText33 = "CREATE FUNCTION [fn_Attribute_GetLookupTableGroups] (@TableName As String)\r\n\r\n/*  Returns a delimited list of text values from the\r\n *  lookup table for a given table\r\n */\r\n\r\nRETURNS STRING\r\n//**STATIC//\r\nAS\r\nBEGIN \r\n'\r\nGPLFileAdd '..\\..\\AbaLib\\common\\ABAFunctions-101-lang-en.gpl'\r\nGPLFileAdd '..\\..\\AbaLib\\compatibility\\ABASharedFunctions-200.gpl'\r\n\r\nReturn (fn_Attribute_GetLookupTableGroupn (@TableName, 1));\r\n'\r\nEND;";
                string cmdText34 = "CREATE FUNCTION [fn_Attribute_GetLookupTableGroups2] (@TableName As String)\r\n\r\n/*  Returns a delimited list of text values from the\r\n *  lookup table for a given table\r\n */\r\n\r\nRETURNS STRING\r\n//**STATIC//\r\nAS\r\nBEGIN \r\n'\r\nGPLFileAdd '..\\..\\AbaLib\\common\\ABAFunctions-101-lang-en.gpl'\r\nGPLFileAdd '..\\..\\AbaLib\\compatibility\\ABASharedFunctions-200.gpl'\r\n\r\nReturn (fn_Attribute_GetLookupTableGroupn (@TableName, 2));\r\n'\r\nEND;";
                string cmdText35 = "CREATE FUNCTION [fn_Attribute_GetLookupTableGroups3] (@TableName As String)\r\n\r\n/*  Returns a delimited list of text values from the\r\n *  lookup table for a given table\r\n */\r\n\r\nRETURNS STRING\r\n//**STATIC//\r\nAS\r\nBEGIN \r\n'\r\nGPLFileAdd '..\\..\\AbaLib\\common\\ABAFunctions-101-lang-en.gpl'\r\nGPLFileAdd '..\\..\\AbaLib\\compatibility\\ABASharedFunctions-200.gpl'\r\n\r\nReturn (fn_Attribute_GetLookupTableGroupn (@TableName, 3));\r\n'\r\nEND;";
                string cmdText36 = "CREATE FUNCTION [fn_Attribute_GetLookupTableGroups4] (@TableName As String)\r\n\r\n/*  Returns a delimited list of text values from the\r\n *  lookup table for a given table\r\n */\r\n\r\nRETURNS STRING\r\n//**STATIC//\r\nAS\r\nBEGIN \r\n'\r\nGPLFileAdd '..\\..\\AbaLib\\common\\ABAFunctions-101-lang-en.gpl'\r\nGPLFileAdd '..\\..\\AbaLib\\compatibility\\ABASharedFunctions-200.gpl'\r\n\r\nReturn (fn_Attribute_GetLookupTableGroupn (@TableName, 4));\r\n'\r\nEND;";
                string cmdText37 = "CREATE FUNCTION [fn_Attribute_GetLookupTableGroups5] (@TableName As String)\r\n\r\n/*  Returns a delimited list of text values from the\r\n *  lookup table for a given table\r\n */\r\n\r\nRETURNS STRING\r\n//**STATIC//\r\nAS\r\nBEGIN \r\n'\r\nGPLFileAdd '..\\..\\AbaLib\\common\\ABAFunctions-101-lang-en.gpl'\r\nGPLFileAdd '..\\..\\AbaLib\\compatibility\\ABASharedFunctions-200.gpl'\r\n\r\nReturn (fn_Attribute_GetLookupTableGroupn (@TableName, 5));\r\n'\r\nEND;";
                string cmdText38 = "CREATE FUNCTION [fn_Attribute_GetLookupTableGroups6] (@TableName As String)\r\n\r\n/*  Returns a delimited list of text values from the\r\n *  lookup table for a given table\r\n */\r\n\r\nRETURNS STRING\r\n//**STATIC//\r\nAS\r\nBEGIN \r\n'\r\nGPLFileAdd '..\\..\\AbaLib\\common\\ABAFunctions-101-lang-en.gpl'\r\nGPLFileAdd '..\\..\\AbaLib\\compatibility\\ABASharedFunctions-200.gpl'\r\n\r\nReturn (fn_Attribute_GetLookupTableGroupn (@TableName, 6));\r\n'\r\nEND;";
                string cmdText39 = "CREATE FUNCTION [fn_Attribute_GetLookupTableGroups7] (@TableName As String)\r\n\r\n/*  Returns a delimited list of text values from the\r\n *  lookup table for a given table\r\n */\r\n\r\nRETURNS STRING\r\n//**STATIC//\r\nAS\r\nBEGIN \r\n'\r\nGPLFileAdd '..\\..\\AbaLib\\common\\ABAFunctions-101-lang-en.gpl'\r\nGPLFileAdd '..\\..\\AbaLib\\compatibility\\ABASharedFunctions-200.gpl'\r\n\r\nReturn (fn_Attribute_GetLookupTableGroupn (@TableName, 7));\r\n'\r\nEND;";

                // The six ReportDefinition column drops and the creation of the Groups4 to Groups7
                // functions run in a single loop and count as one step.
                string[] array7 = new string[10]
                {
                    "ALTER TABLE [ReportDefinition] DROP COLUMN [Borders];",
                    "ALTER TABLE [ReportDefinition] DROP COLUMN [CommaDelimited];",
                    "ALTER TABLE [ReportDefinition] DROP COLUMN [CommaDelimitedNonQuoted];",
                    "ALTER TABLE [ReportDefinition] DROP COLUMN [FinishWhenEmpty];",
                    "ALTER TABLE [ReportDefinition] DROP COLUMN [ReportBordersString];",
                    "ALTER TABLE [ReportDefinition] DROP COLUMN [TemplateFileExtension];",
                    cmdText36,
                    cmdText37,
                    cmdText38,
                    cmdText39
                };
                foreach (string cmdText31 in array7)
                {
                    using (OleDbCommand cmd28 = new OleDbCommand(cmdText31, connection))
                    {
                        executeNonQueryNoError(cmd28);
                    }
                }
                OnStepExecuted(new EventArgs());

                // Creates fn_Attribute_GetLookupTable and fn_Attribute_GetLookupTableGroups
                // together as one step.
                foreach (string cmdText51 in new string[] { cmdText32, cmdText33 })
                {
                    using (OleDbCommand cmd29 = new OleDbCommand(cmdText51, connection))
                    {
                        executeNonQueryNoError(cmd29);
                    }
                }
                OnStepExecuted(new EventArgs());

                // Creates fn_Attribute_GetLookupTableGroups2 and Groups3 as one step. Unlike
                // fn_GetLatestDate, none of the lookup functions is passed to GrantPermissions.
                foreach (string cmdText52 in new string[] { cmdText34, cmdText35 })
                {
                    using (OleDbCommand cmd30 = new OleDbCommand(cmdText52, connection))
                    {
                        executeNonQueryNoError(cmd30);
                    }
                }
                OnStepExecuted(new EventArgs());

                // The first part of the UNION ALL takes rows from vw.OpenForEdit. The second adds
                // vw.CheckListRepeat rows with DefaultFlag TRUE, labelled by joining TableRefName,
                // ' ', TableRef, ' Id:' and Id; for example "Plant", "Main" and 5 give "Plant Main
                // Id:5". Its condition counts all CheckListHistory rows, so it adds all such rows
                // or none, and none once any history row has a code other than 'Once'. Status
                // shows the first matching StatusText, and the stored code is exposed as
                // StatusCode.
                string cmdText30 = "CREATE VIEW [vw.CheckListStatus] AS SELECT [TableRefName], [Id], [TableRef], [PartNo], [FieldNo], [SortOrder], [Priority], [RepeatPeriodCode], [DefaultFlag], [AssignedTo], [Description], [DueDate],"
                    + "[StartDate], [Note], [Status] AS [StatusCode], (SELECT Top 1 [StatusText] FROM [CheckListStatus] WHERE [Code]=StatusCode) AS [Status], [IsDeleted], [Updated], [UpdatedBy], [LegalTitle]"
                    + "FROM [vw.OpenForEdit] UNION ALL SELECT [TableRefName] & ' ' & [TableRef] & ' Id:' & [Id] AS [TableRefName], [Id], [TableRef], [PartNo], [FieldNo], [SortOrder], [Priority], [RepeatPeriodCode], [DefaultFlag], [AssignedTo], [Description], [DueDate], [StartDate], [Note], [Status] AS [StatusCode], (SELECT Top 1 [StatusText] FROM [CheckListStatus] WHERE [Code]=StatusCode) AS [Status],"
                    + "[IsDeleted], [Updated], [UpdatedBy], [TableRef] AS [LegalTitle] FROM [vw.CheckListRepeat] WHERE [DefaultFlag]=TRUE AND (SELECT Count(*) FROM [CheckListHistory] WHERE [RepeatPeriodCode]<>'Once') = 0";
                using (OleDbCommand cmd27 = new OleDbCommand(cmdText30, connection))
                {
                    executeNonQueryNoError(cmd27);
                }
                OnStepExecuted(new EventArgs());

                // Any CheckList row still without a Status, including the seeded task, becomes
                // 'Open', so every row carries a status code for the lookup in vw.CheckListStatus.
                string cmdText53 = "UPDATE [CheckList] SET [Status]='Open' WHERE [Status] IS NULL;";
                using (OleDbCommand cmd31 = new OleDbCommand(cmdText53, connection))
                {
                    executeNonQueryNoError(cmd31);
                }
                OnStepExecuted(new EventArgs());
            }
            // Reached only if no statement above threw; the version string written is "3000" from
            // VersionNoTo.
            this.UpdateDatabaseVersion(VersionNoTo);
        }

        #endregion
    }
}
