/*
 * Moves the database from 2913 to 2940 in two phases. First it works through the
 * IUserAccountRepository passed to the constructor, before any connection is opened: it grants
 * permissions, creates the db_executer role if absent, and creates an Admin account in the Admins
 * role when no Admin user exists. Then, on one OleDb connection, it creates MethodTest and
 * TestComponent2Method and adds a Changes column to every table whose upper-cased name is a
 * standard table name or starts with the custom prefix. On the same connection it adds user and
 * timestamp columns to Task and CompGroup and reshapes CompGroup2SampleGroup with an insert/update
 * trigger. UpdateDatabaseVersion runs after the connection closes.
 */
using DevExpress.XtraEditors;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.UserInterface.Properties;
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using Syrenor.Zaldevex.Data.OleDb.ExtensionMethods;

namespace Syrenor.Zaldevex.UserInterface.DatabaseUpdater.Modules
{
    public class Update2913To2940 : BaseUpdateModule
    {
        /// <summary>
        /// Supplied by the constructor and used only at the start of UpdateMethod, outside the
        /// OleDb connection.
        /// </summary>
        private readonly IUserAccountRepository _userAccountRepository;

        public Update2913To2940(ISysConfigRepository sysConfigRepository, IUserAccountRepository userAccountRepository) : base(sysConfigRepository) =>
            _userAccountRepository = userAccountRepository;

        public override int VersionNoFrom
        {
            get
            {
                return 2913;
            }
        }

        public override string VersionNoTo
        {
            get
            {
                return "2940";
            }
        }

        public override int StepCount
        {
            get
            {
                return 27; // increment value if one or more SQL statements are added to the method "UpdateMethod()"
            }
        }

        public override void UpdateMethod()
        {
            // Each account step raises one OnStepExecuted, three in all before the connection
            // opens.
            _userAccountRepository.GrantPermissions();

            // increment progress bar
            OnStepExecuted(new EventArgs());


            if (!_userAccountRepository.RoleExists("db_executer"))
            {
                _userAccountRepository.CreateRole("db_executer");
            }

            // increment progress bar
            OnStepExecuted(new EventArgs());


            // An existing Admin user is left as it is, including its role membership; only a newly
            // created one is added to Admins.
            if (!_userAccountRepository.UserExists("Admin"))
            {
                _userAccountRepository.Create("Admin", "Admin");
                _userAccountRepository.AddToRole("Admin", "Admins");
            }

            // increment progress bar
            OnStepExecuted(new EventArgs());

            using (OleDbConnection dbConn = new OleDbConnection(ConnectionString))
            {
                dbConn.Open();

                // Both CREATE statements run through ExecuteNonQueryWithError and share one
                // progress step, raised after the loop.
                string[] sqlsNoError =
                {
                    "CREATE TABLE MethodTest " +
                    "(" +
                    "Id COUNTER CONSTRAINT PrimaryKey PRIMARY KEY, " +
                    "MethodDisplayPosition INT NOT NULL, " +
                    "BnmMethodNo INT NOT NULL, " +
                    "Created DATETIME NOT NULL, " +
                    "ResultsOfTests YESNO NOT NULL" +
                    ");",

                    "CREATE TABLE TestComponent2Method" +
                    "(Id COUNTER CONSTRAINT PrimaryKey PRIMARY KEY, " +
                    "MethodTestId INT NOT NULL, " +
                    "Component2MethodId INT NOT NULL" +
                    ");"
                };

                foreach (string sqlNoError in sqlsNoError)
                {
                    using (OleDbCommand dbCmd = new OleDbCommand(sqlNoError, dbConn))
                    {
                        dbCmd.ExecuteNonQueryWithError();
                    }
                }

                // increment progress bar
                OnStepExecuted(new EventArgs());

                // activate auditing

                List<string> lstTableNamesCust = new List<string>();

                // STR_STANDARD_SQL_TABLENAMES is spliced inside IN ('...'), and
                // STR_CUSTOM_SQLTABLE_PREFIX is placed before the LIKE wildcard %. As a result,
                // any name that begins with the prefix matches, whatever follows it.
                string sql = @"SELECT szName
FROM   Ce_Table_Info
WHERE  UCase(szName) IN ('" + Syrenor.Zaldevex.Common.Constants.STR_STANDARD_SQL_TABLENAMES + "') OR UCase(szName) LIKE '" +
Syrenor.Zaldevex.Common.Constants.STR_CUSTOM_SQLTABLE_PREFIX + "%'";

                // Names are collected into lstTableNamesCust, and the reader is closed before any
                // ALTER TABLE is issued on the same connection.
                using (OleDbCommand dbCmd1 = new OleDbCommand(sql, dbConn))
                {
                    OleDbDataReader dbReader = dbCmd1.ExecuteReader();

                    while (dbReader.Read())
                    {
                        string curTableName = (string)dbReader[@"szName"];

                        lstTableNamesCust.Add(curTableName);
                    }

                    dbReader.Close();
                }

                foreach (string curTableName in lstTableNamesCust)
                {
                    // Tables whose stored name starts with the custom prefix get Changes as
                    // VARCHAR(255), and all others get MEMO. For example, a standard table X
                    // yields "ALTER TABLE X ADD COLUMN Changes MEMO;".
                    string sqlProtocols = (curTableName.StartsWith(Syrenor.Zaldevex.Common.Constants.STR_CUSTOM_SQLTABLE_PREFIX)) ?
                        "VARCHAR(255)" :
                        "MEMO";

                    string sqlAddCols =
                        "ALTER TABLE " + curTableName + " ADD COLUMN Changes " + sqlProtocols + ";";

                    using (OleDbCommand dbCmd2 = new OleDbCommand(sqlAddCols, dbConn))
                    {
                        // Uses plain ExecuteNonQuery rather than the extension methods, so an
                        // OleDbException from any one table ends UpdateMethod here. In that case,
                        // UpdateDatabaseVersion is not reached.
                        dbCmd2.ExecuteNonQuery();
                    }
                }

                // increment progress bar
                OnStepExecuted(new EventArgs());

                // Each column is appended to ALTER TABLE Task ADD COLUMN and raises its own
                // progress step.
                string[] sqlsColumns =
                    {
                        "Userid VARCHAR(255)",
                        "Modified DATETIME",
                        "UserHash LONG"
                    };

                foreach(string sqlColumn in sqlsColumns)
                {
                    string sqlAddColumn = "ALTER TABLE Task ADD COLUMN " + sqlColumn + ";";

                    using (OleDbCommand dbCmd4 = new OleDbCommand(sqlAddColumn, dbConn))
                    {
                        dbCmd4.ExecuteNonQueryWithError();
                    }

                    OnStepExecuted(new EventArgs());
                }

                // Each statement is its own progress step. Modified is added to
                // CompGroup2SampleGroup before the trigger that sets it.
                string[] sqlsNoErrorStandard =
                {
                    "ALTER TABLE CompGroup2SampleGroup ALTER COLUMN Userid VARCHAR(255);",
                    "ALTER TABLE CompGroup2SampleGroup ALTER COLUMN Changes MEMO;",
                    "ALTER TABLE CompGroup2SampleGroup ALTER COLUMN Logged DATETIME;",
                    "ALTER TABLE CompGroup2SampleGroup ADD COLUMN Modified DATETIME;",
                    "CREATE TRIGGER CompGroup2SampleGroup_InsUpd ON CompGroup2SampleGroup FOR INSERT, UPDATE AS UPDATE CompGroup2SampleGroup SET Userid = GetUsername(), Modified = GetDate() FROM [CompGroup2SampleGroup] INNER JOIN Inserted ON CompGroup2SampleGroup.Id = Inserted.Id;",
                    "ALTER TABLE CompGroup ADD COLUMN Userid VARCHAR(255);",
                    "ALTER TABLE CompGroup ADD COLUMN Modified DATETIME;",
                    "ALTER TABLE CompGroup ADD COLUMN UserHash LONG;"
                };

                // Statements run in array order, so the ALTER COLUMN and ADD COLUMN changes on
                // CompGroup2SampleGroup precede its trigger.
                foreach (string sqlNoErrorStandard in sqlsNoErrorStandard)
                {
                    using (OleDbCommand dbCmd5 = new OleDbCommand(sqlNoErrorStandard, dbConn))
                    {
                        dbCmd5.ExecuteNonQueryWithError();
                    }

                    OnStepExecuted(new EventArgs());
                }
            }

            // Runs after the connection is disposed.
            UpdateDatabaseVersion(VersionNoTo);
        }
    }
}
