/*
 * Upgrades the schema from 2800 to V4.28.10 using two connections. sqlConnection runs the patches
 * and holds the readers, and sqlConnection_2 takes the writes made while a reader is still open.
 * The two concentration flags on Insulin_Category first have their nulls filled and are then made
 * NOT NULL. A scan then finds the highest numeric CategoryID, and products without a numeric one
 * are numbered upward from it. Two measurement groups are added, the 80-unit flag and the category
 * IDs are copied into the dependent tables, and the product-level 80-unit column is dropped. The
 * ten progress steps match StepCount, and the version is recorded last.
 */
using Syrenor.Zaldevex.Common;
using Syrenor.Zaldevex.Data.OleDb.ExtensionMethods;
using Syrenor.Zaldevex.Interfaces.Data;
using System;
using System.Data.OleDb;

namespace Syrenor.Zaldevex.UserInterface.DatabaseUpdater.Modules
{
    /// <summary>
    /// Upgrades a database at version 2800 to V4.28.10. It makes the category concentration flags
    /// NOT NULL, numbers the uncategorised insulin products, adds measurement groups 401 and 402,
    /// and copies category IDs into the dependent tables.
    /// </summary>
    public class Update2800To2810 : BaseUpdateModule
    {
        public Update2800To2810(ISysConfigRepository sysConfigRepository) : base(sysConfigRepository)
        {
        }

        public override int VersionNoFrom => 2800;
        public override string VersionNoTo => "V4.28.10";
        /// <summary>
        /// Ten matches the OnStepExecuted calls below: four from the first patch loop, then six
        /// single calls.
        /// </summary>
        public override int StepCount => 10;

        public override void UpdateMethod()
        {
            using var sqlConnection = new OleDbConnection(ConnectionString);

            #region "AA-BA Version 4.28.10"
            // Every patch shares this connection and no transaction wraps them, so a failure
            // partway leaves the earlier steps applied.
            sqlConnection.Open();

            // Opened here, before any reader exists, and used only by the renumbering updates
            // further down.
            OleDbConnection sqlConnection_2 = new OleDbConnection(ConnectionString);
            sqlConnection_2.Open();

            {
                // Each UPDATE runs before its ALTER, so the column holds no nulls by the time it
                // becomes NOT NULL.
                string[] patchList = {
"UPDATE Insulin_Category SET Product80UnitsPerMilliliter = 0 WHERE Product80UnitsPerMilliliter IS NULL",
"ALTER TABLE Insulin_Category ALTER COLUMN Product80UnitsPerMilliliter BIT NOT NULL",
"UPDATE Insulin_Category SET Product40UnitsPerMilliliter = 0 WHERE Product40UnitsPerMilliliter IS NULL",
"ALTER TABLE Insulin_Category ALTER COLUMN Product40UnitsPerMilliliter BIT NOT NULL",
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

            #region "AA-BA Version 4.28.10"

            // This will hold the highest numeric CategoryID. Values that are null or not numeric
            // are skipped, and if no numeric value is found it stays 0.
            int tmpCategoryID = 0;
            {
                // Only CategoryID is used from each row; the scan reads every category to find the
                // maximum.
                using (var command_2 = new OleDbCommand("SELECT Insulin_Category.InsulinID, Insulin_Category.CategoryID FROM Insulin_Category ORDER BY Insulin_Category.CategoryID DESC", sqlConnection))
                {
                    using (var dataReader_2 = command_2.ExecuteReader())
                    {
                        while (dataReader_2.Read())
                        {
                            object categoryID = dataReader_2["CategoryID"];

                            if (categoryID != null && categoryID != DBNull.Value)
                            {
                                // CategoryID is read as a string, so sorting it DESC is a text
                                // sort. That is why the maximum is tracked here rather than taken
                                // from the first row.
                                if (!int.TryParse((string)categoryID, out int tmpCategoryID_2))
                                {
                                    // A value that does not parse, for example "A1", is skipped
                                    // and cannot raise the maximum.
                                    continue;
                                }

                                if (tmpCategoryID_2 > tmpCategoryID)
                                {
                                    tmpCategoryID = tmpCategoryID_2;
                                }
                            }
                        }
                        dataReader_2.Close();
                    }
                }
                // The scan counts as one step, however many rows it reads.
                OnStepExecuted(new EventArgs());
            }

            {
                // Rows come highest ProductID first, so new numbers are handed out in that order.
                // For example, with a maximum of 12 and products 7 and 5 lacking numeric IDs, 7
                // gets "13" and 5 gets "14".
                using (var command_2 = new OleDbCommand("SELECT Insulin.ProductID, Insulin.ProductName, Insulin.CategoryID FROM Insulin ORDER BY Insulin.ProductID DESC", sqlConnection))
                {
                    using (var dataReader_2 = command_2.ExecuteReader())
                    {
                        while (dataReader_2.Read())
                        {
                            // These casts expect non-null values; a DBNull here throws, and since
                            // nothing in this method catches it, UpdateMethod exits before the
                            // version is recorded.
                            int productID = (int)dataReader_2["ProductID"];
                            string productName = (string)dataReader_2["ProductName"];
                            object categoryID = dataReader_2["CategoryID"];

                            // Each product without a numeric CategoryID gets the next number after
                            // the current maximum. For example, with a maximum of 12, two such
                            // products get "13" and "14".
                            if (categoryID == null || categoryID == DBNull.Value || !int.TryParse((string)categoryID, out _))
                            {
                                // The increment comes before the write, so the first new ID is the
                                // maximum plus one. If no numeric ID was found, numbering starts
                                // at "1".
                                tmpCategoryID++;
                                // The write goes through sqlConnection_2 because the reader still
                                // holds sqlConnection.
                                using (var command_3 = new OleDbCommand("UPDATE Insulin SET CategoryID = ? WHERE ProductID = ?", sqlConnection_2))
                                {
                                    // The number is stored as text, matching the string form in
                                    // which CategoryID is read and parsed.
                                    command_3.Parameters.AddWithValue("@CategoryID", tmpCategoryID.ToString());
                                    command_3.Parameters.AddWithValue("@ProductID", productID);
                                    command_3.ExecuteNonQuery();
                                }

                                // This writes back the same name just read for this product.
                                using (var command_3 = new OleDbCommand("UPDATE Insulin SET ProductName = ? WHERE ProductID = ?", sqlConnection_2))
                                {
                                    command_3.Parameters.AddWithValue("@ProductName", productName);
                                    command_3.Parameters.AddWithValue("@ProductID", productID);
                                    command_3.ExecuteNonQueryWithError();
                                }
                            }
                        }

                        dataReader_2.Close();
                    }
                }
                // The whole renumbering pass counts as one step.
                OnStepExecuted(new EventArgs());
            }

            {
                // The ? markers bind in the order the parameters are added, ID first and then
                // Description.
                using (var command_2 = new OleDbCommand("INSERT INTO " + Constants.DB_TABLE_MEASUREMENT_GROUP + " ( " + Constants.DB_FIELD_MEASUREMENT_GROUP_ID + ", " + Constants.DB_FIELD_MEASUREMENT_GROUP_DESCRIPTION + ") VALUES ( ? , ?)", sqlConnection))
                {
                    command_2.Parameters.AddWithValue("@ID", "401");
                    command_2.Parameters.AddWithValue("@Description", "Insulin");
                    command_2.ExecuteNonQueryWithError();
                }

                using (var command_2 = new OleDbCommand("INSERT INTO " + Constants.DB_TABLE_MEASUREMENT_GROUP + " ( " + Constants.DB_FIELD_MEASUREMENT_GROUP_ID + ", " + Constants.DB_FIELD_MEASUREMENT_GROUP_DESCRIPTION + ") VALUES ( ? , ?)", sqlConnection))
                {
                    // Both new groups, 401 and 402, get the same description "Insulin".
                    command_2.Parameters.AddWithValue("@ID", "402");
                    command_2.Parameters.AddWithValue("@Description", "Insulin");
                    command_2.ExecuteNonQueryWithError();
                }
                // The two inserts together count as one step.
                OnStepExecuted(new EventArgs());

                // This must run before Product80UnitsPerMilliliter is dropped below, because it
                // reads that column.
                using (var command_2 = new OleDbCommand("UPDATE Insulin_Category INNER JOIN Insulin ON Insulin_Category.CategoryID = Insulin.CategoryID SET Insulin_Category.Category80UnitsPerMilliliter = True WHERE (((Insulin.Product80UnitsPerMilliliter)=True))", sqlConnection))
                {
                    command_2.ExecuteNonQueryWithError();
                }
                OnStepExecuted(new EventArgs());

                // Only rows whose category is still NULL are filled, so existing values are kept.
                foreach (var sql in new string[] { "UPDATE Intake INNER JOIN Insulin ON Intake.IntakeProductID = Insulin.ProductID SET Intake.IntakeProductCategoryID = Insulin.CategoryID WHERE Intake.IntakeProductCategoryID IS NULL", "UPDATE HormoneReplacementTherapy INNER JOIN Insulin ON HormoneReplacementTherapy.InsulinID = Insulin.ProductID SET HormoneReplacementTherapy.InsulinCategoryID = Insulin.CategoryID WHERE HormoneReplacementTherapy.InsulinCategoryID IS NULL" })
                {
                    // This runs after the renumbering, so rows linked to a renumbered product
                    // receive its new CategoryID.
                    using (var command_2 = new OleDbCommand(sql, sqlConnection))
                    {
                        command_2.ExecuteNonQueryWithError();
                    }
                }
                // Both copy statements together count as one step.
                OnStepExecuted(new EventArgs());

                {
                    // This is the last schema change, made after the flag copy and the category
                    // copies that join on Insulin.
                    using (var command_2 = new OleDbCommand("ALTER TABLE Insulin DROP COLUMN Product80UnitsPerMilliliter", sqlConnection))
                    {
                        command_2.ExecuteNonQueryWithError();
                    }
                    OnStepExecuted(new EventArgs());
                }
            }
            #endregion

            // The version is recorded only after every step above has run without an exception
            // escaping.
            UpdateDatabaseVersion(VersionNoTo);
        }
    }
}
