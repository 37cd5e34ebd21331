/*
 * Brings the database from version 2751 to V4.27.52 over one OleDb connection, running fixed SQL
 * lists in order. It adds Intake columns and copies activity IDs and counts from Medication and
 * Equipment onto Intake, Measurement and HormoneReplacementTherapy rows that lack them, filling
 * nulls with defaults. It then fills the new Intake user columns for each user through a chain of
 * Management lookups on a second connection. Last, it adds hormone activity columns to Medication
 * and copies them onto HormoneReplacementTherapy. OnStepExecuted is raised after each statement
 * and after some blocks to drive progress, and UpdateDatabaseVersion is called only once every
 * step has returned.
 */
using Syrenor.Zaldevex.Data.OleDb.ExtensionMethods;
using Syrenor.Zaldevex.Interfaces.Data;
using System;
using System.Data.OleDb;

namespace Syrenor.Zaldevex.UserInterface.DatabaseUpdater.Modules
{
    public class Update2751To2752 : BaseUpdateModule
    {
        public Update2751To2752(ISysConfigRepository sysConfigRepository) : base(sysConfigRepository)
        {
        }

        /// <summary>
        /// Version number this module upgrades from; VersionNoTo is the label passed to
        /// UpdateDatabaseVersion at the end of UpdateMethod.
        /// </summary>
        public override int VersionNoFrom => 2751;
        public override string VersionNoTo => "V4.27.52";

        /// <summary>
        /// Must equal the number of OnStepExecuted calls made by UpdateMethod, which is 2+2+1+3+1
        /// in the first region, then 2+2+1+1+3 in the second, for 18 in all.
        /// </summary>
        public override int StepCount => 17;

        public override void UpdateMethod()
        {
            // The using declaration disposes this connection when UpdateMethod returns or throws,
            // after both regions have run on it.
            using var sqlConnection = new OleDbConnection(ConnectionString);

            #region "AA-BA Version 4.27.52"
            // Opened once here and kept open through both regions, since every command below runs
            // on this connection without reopening it.
            sqlConnection.Open();

            {
                string[] patchList = {
"ALTER TABLE Intake ADD COLUMN IntakeActivityID INTEGER",
"ALTER TABLE Intake ADD COLUMN IntakeActivityCount SMALLINT",
                };

                foreach (var patch in patchList)
                {
                    using (var command = new OleDbCommand(patch, sqlConnection))
                    {
                        command.ExecuteNonQueryNoError();
                    }
                    // One progress step per statement, raised after the command has been disposed.
                    OnStepExecuted(new EventArgs());
                }
            }

            {
                // Copies each medication's ActivityID onto its intakes and each equipment's
                // ActivityID onto its measurements; the IS NULL filter leaves values already set
                // untouched, so a second run changes nothing. The first statement needs the
                // IntakeActivityID column added in the block above.
                string[] patchList = {
"UPDATE Intake INNER JOIN Medication ON Intake.MedicationID = Medication.ID SET Intake.IntakeActivityID =  Medication.ActivityID WHERE Intake.IntakeActivityID Is Null",
"UPDATE Measurement INNER JOIN Equipment ON Measurement.EquipmentID = Equipment.ID SET Measurement.MeasurementEquipmentActivityID = Equipment.ActivityID WHERE Measurement.MeasurementEquipmentActivityID IS NULL",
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

            {
                // Replaces a null InfusionFlowRateSetting with 0; rows that already hold a value
                // keep it.
                string[] patchList = {
"UPDATE HormoneReplacementTherapy SET InfusionFlowRateSetting = 0 WHERE InfusionFlowRateSetting IS NULL",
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

            {
                // For fat, protein and carbohydrate in turn, copies the medication's activity ID
                // and count onto therapy rows whose ID for that nutrient is still null; only the
                // ID column is tested, so a row with an ID but a null count is left as it is.
                string[] patchList = {
"UPDATE HormoneReplacementTherapy INNER JOIN Medication ON HormoneReplacementTherapy.MedicationID = Medication.ID SET HormoneReplacementTherapy.FatIntakeActivityID = Medication.FatActivityID, HormoneReplacementTherapy.FatIntakeActivityCount = Medication.FatActivityCount WHERE HormoneReplacementTherapy.FatIntakeActivityID IS NULL",
"UPDATE HormoneReplacementTherapy INNER JOIN Medication ON HormoneReplacementTherapy.MedicationID = Medication.ID SET HormoneReplacementTherapy.ProteinIntakeActivityID = Medication.ProteinActivityID, HormoneReplacementTherapy.ProteinIntakeActivityCount = Medication.ProteinActivityCount WHERE HormoneReplacementTherapy.ProteinIntakeActivityID IS NULL",
"UPDATE HormoneReplacementTherapy INNER JOIN Medication ON HormoneReplacementTherapy.MedicationID = Medication.ID SET HormoneReplacementTherapy.CarbohydrateIntakeActivityID = Medication.CarbohydrateActivityID, HormoneReplacementTherapy.CarbohydrateIntakeActivityCount = Medication.CarbohydrateActivityCount WHERE HormoneReplacementTherapy.CarbohydrateIntakeActivityID IS NULL",
                };

                foreach (var patch in patchList)
                {
                    using (var command = new OleDbCommand(patch, sqlConnection))
                    {
                        command.ExecuteNonQueryWithError();
                    }
                    OnStepExecuted(new EventArgs());
                }
                // An extra step is raised after the loop, so this block reports four steps for its
                // three statements.
                OnStepExecuted(new EventArgs());
            }
            #endregion

            #region "AA-BA Version 4.27.52"
            {
                string[] patchList = {
"ALTER TABLE Intake ADD COLUMN IntakeActivityID INTEGER",
"ALTER TABLE Intake ADD COLUMN IntakeActivityCount SMALLINT",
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
                // Adds the UserAge and UserManagementType columns that the per-user update below
                // writes to.
                string[] patchList = {
"ALTER TABLE Intake ADD COLUMN UserAge SMALLINT",
"ALTER TABLE Intake ADD COLUMN UserManagementType TEXT(50)",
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

            // lastAugust is August 1 of the current UTC year once the month is August or later,
            // otherwise August 1 of the previous year; a run in March of year Y gives August 1 of
            // Y-1, and a run in September of Y gives August 1 of Y.
            DateTime lastAugust;
            if (DateTime.UtcNow.Month >= 8)
            {
                lastAugust = new DateTime(DateTime.UtcNow.Year, 8, 1);
            }
            else
            {
                lastAugust = new DateTime(DateTime.UtcNow.Year - 1, 8, 1);
            }

            {
                var tmpAugust = lastAugust;

                // DISTINCT gives one row per UserID, BirthDate and UserGenderID combination, so a
                // user with several birth dates or genders is visited more than once; because the
                // UPDATE below matches on UserID alone, the last visit's values win.
                using (var dataReader_2 = new OleDbCommand("SELECT DISTINCT UserID, BirthDate, UserGenderID FROM Intake", sqlConnection).ExecuteReader())
                {
                    // A second connection is opened because the reader on sqlConnection stays open
                    // while these lookups and updates run.
                    using (var sqlConnection_2 = new OleDbConnection(ConnectionString))
                    {
                        sqlConnection_2.Open();

                        while (dataReader_2.Read())
                        {
                            // Each row is handled inside its own try, so a failing cast (for
                            // example DBNull in UserID or BirthDate) or a failing query is logged
                            // through Logger.Warn and the loop moves on to the next row.
                            try
                            {
                                int userID = (int)dataReader_2["UserID"];
                                DateTime birthDate = (DateTime)dataReader_2["BirthDate"];
                                int userGenderID = (int)dataReader_2["UserGenderID"];

                                // Defaults used when a lookup finds no row: age stays null and
                                // both strings stay empty, which the UPDATE later writes as
                                // DBNull.
                                short? age = null;
                                string managementType = string.Empty;
                                string managementPrescribedBy = string.Empty;

                                // Takes the user's most recent Management row by ManagementDate
                                // and keeps its ManagementPrescribedBy.
                                using (var innerDataReader = new OleDbCommand("SELECT TOP 1 ManagementTypeID, ManagementPrescribedBy FROM Management WHERE Management.UserID = @UserID ORDER BY ManagementDate DESC", sqlConnection_2) { Parameters = { { "@UserID", userID } } }.ExecuteReader())
                                {
                                    if (innerDataReader.Read())
                                    {
                                        managementPrescribedBy = (string)innerDataReader["ManagementPrescribedBy"];
                                    }
                                    innerDataReader.Close();
                                }

                                // Maps the prescriber to a ManagementTypeID, read as a string and
                                // used as the key for the next lookup.
                                using (var innerDataReader = new OleDbCommand("SELECT TOP 1 ManagementTypeID FROM ManagementPrescriber WHERE ManagementPrescriber.PrescribedBy = @ManagementPrescribedBy", sqlConnection_2) { Parameters = { { "@ManagementPrescribedBy", managementPrescribedBy } } }.ExecuteReader())
                                {
                                    if (innerDataReader.Read())
                                    {
                                        managementType = (string)innerDataReader["ManagementTypeID"];
                                    }
                                    innerDataReader.Close();
                                }

                                using (var innerDataReader = new OleDbCommand("SELECT TOP 1 ConvertedInTypeID FROM ManagementType WHERE ManagementType.ManagementTypeID = @ManagementTypeID", sqlConnection_2) { Parameters = { { "@ManagementTypeID", managementType } } }.ExecuteReader())
                                {
                                    if (innerDataReader.Read())
                                    {
                                        // ConvertedInTypeID becomes the starting age; the as
                                        // short? conversion yields null when the column is DBNull
                                        // or holds any boxed type other than short.
                                        age = innerDataReader["ConvertedInTypeID"] as short?;
                                    }
                                    innerDataReader.Close();
                                }

                                // Only users born before lastAugust are adjusted; the others keep
                                // the looked-up age and their management values.
                                if (birthDate < tmpAugust)
                                {
                                    unchecked
                                    {
                                        // Whole years from birth to lastAugust, plus one: with
                                        // 8979 days between them, 8979 / 365 = 24, so 25 is
                                        // subtracted from the looked-up age. A null age stays null
                                        // through the lifted subtraction, and the unchecked cast
                                        // to short wraps instead of throwing on overflow.
                                        int tmpAgeDifference = (int)tmpAugust.Subtract(birthDate).Days / 365 + 1;
                                        age = (short?)(age - tmpAgeDifference);
                                    }

                                    // A negative result is cleared to null; a null age compares
                                    // false here and stays null.
                                    if (age < 0)
                                    {
                                        age = null;
                                    }

                                    // For these users both management values are cleared, so the
                                    // UPDATE writes DBNull into UserManagementType and
                                    // UserManagementPrescribedBy.
                                    managementType = string.Empty;
                                    managementPrescribedBy = string.Empty;
                                }

                                // OleDb binds ? placeholders by position, not by name, so the
                                // AddWithValue calls must stay in the same order as the SET
                                // columns followed by the WHERE value; every Intake row of the
                                // user is rewritten.
                                using (var command_2 = new OleDbCommand("UPDATE Intake SET UserAge = ?, UserManagementType = ?, UserManagementPrescribedBy = ?, UserGenderID = ? WHERE UserID = ?", sqlConnection_2))
                                {
                                    command_2.Parameters.AddWithValue("@UserAge", age ?? (object)DBNull.Value);
                                    command_2.Parameters.AddWithValue("@UserManagementType", string.IsNullOrEmpty(managementType) ? DBNull.Value : (object)managementType);
                                    command_2.Parameters.AddWithValue("@UserManagementPrescribedBy", string.IsNullOrEmpty(managementPrescribedBy) ? DBNull.Value : (object)managementPrescribedBy);
                                    command_2.Parameters.AddWithValue("@UserGenderID", userGenderID);
                                    command_2.Parameters.AddWithValue("@UserID", userID);
                                    command_2.ExecuteNonQueryWithError();
                                }
                            }
                            catch (Exception ex)
                            {
                                Logger.Warn(ex);
                            }
                        }

                        dataReader_2.Close();
                    }
                }
                // The whole per-user pass counts as a single progress step, however many users it
                // touched.
                OnStepExecuted(new EventArgs());
            }

            {
                // HormoneActivityID added here is the source for the HormoneIntakeActivityID copy
                // in the next block.
                string[] patchList = {
"ALTER TABLE Medication ADD COLUMN HormoneActivityID INTEGER",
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

            {
                // HormoneActivityCount is added and its nulls set to 0 before the join copies it,
                // so therapy rows receive 0 rather than null for the count; the copy only touches
                // rows whose HormoneIntakeActivityID is still null.
                string[] patchList = {
"ALTER TABLE Medication ADD COLUMN HormoneActivityCount SMALLINT",
"UPDATE Medication SET HormoneActivityCount = 0 WHERE HormoneActivityCount IS NULL",
"UPDATE HormoneReplacementTherapy INNER JOIN Medication ON HormoneReplacementTherapy.MedicationID = Medication.ID SET HormoneReplacementTherapy.HormoneIntakeActivityID = Medication.HormoneActivityID, HormoneReplacementTherapy.HormoneIntakeActivityCount = Medication.HormoneActivityCount WHERE HormoneReplacementTherapy.HormoneIntakeActivityID IS NULL",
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

            // Reached only after every statement above has returned; an exception that escapes
            // earlier leaves the recorded version unchanged, and the connection is still disposed.
            UpdateDatabaseVersion(VersionNoTo);
        }
    }
}
