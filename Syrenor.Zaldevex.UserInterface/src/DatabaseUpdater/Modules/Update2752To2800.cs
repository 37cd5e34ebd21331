/*
 * Moves the database from 2752 to V4.28.00 by adding a MEMO column, InfusionTypeOfProductImageKey,
 * to Insulin and then copying InsulinPhoto into it, raising one progress step per statement before
 * recording the new version.
 */
using Syrenor.Zaldevex.Data.OleDb.ExtensionMethods;
using Syrenor.Zaldevex.Interfaces.Data;
using System;
using System.Data.OleDb;

namespace Syrenor.Zaldevex.UserInterface.DatabaseUpdater.Modules
{
    public class Update2752To2800 : BaseUpdateModule
        {
            public Update2752To2800(ISysConfigRepository sysConfigRepository) : base(sysConfigRepository)
            {
            }

            public override int VersionNoFrom => 2752;
            public override string VersionNoTo => "V4.28.00";

            /// <summary>
            /// Equals the two OnStepExecuted calls below, one for each single-statement block.
            /// </summary>
            public override int StepCount => 2;

            public override void UpdateMethod()
            {
                using var sqlConnection = new OleDbConnection(ConnectionString);

                #region "AA-BA Version 4.28.00"
                sqlConnection.Open();

                {
                    string[] patchList = {
"ALTER TABLE Insulin ADD COLUMN InfusionTypeOfProductImageKey MEMO",
                };

                    foreach (var patch in patchList)
                    {
                        using (var command = new OleDbCommand(patch, sqlConnection))
                        {
                            command.ExecuteNonQueryNoError();
                        }
                        OnStepExecuted(new EventArgs());
                    }
                }

                {
                    // Has no WHERE clause, so every Insulin row's InfusionTypeOfProductImageKey is
                    // overwritten with its InsulinPhoto value, including nulls; it needs the
                    // column added in the block above.
                    string[] patchList = {
"UPDATE Insulin SET InfusionTypeOfProductImageKey = InsulinPhoto",
                    };

                    foreach (var patch in patchList)
                    {
                        using (var command = new OleDbCommand(patch, sqlConnection))
                        {
                            command.ExecuteNonQueryWithError();
                        }
                        OnStepExecuted(new EventArgs());
                    }
                }
                #endregion

                UpdateDatabaseVersion(VersionNoTo);
            }
        }
    }
