/*
 * Moves the database from 2812 to V4.28.13 in three progress steps. It makes
 * Insulin_Category.Category40UnitsPerMilliliter nullable and scans every category ID for the
 * largest numeric one. It then reads products flagged for 40 units per milliliter whose category
 * is not, and moves each one with a non-numeric category to a fresh numeric category above that
 * maximum. The updates run on a second connection because the reader on the first stays open while
 * they execute. If any product was moved, a modal warning is shown before the new version is
 * recorded.
 */
using DevExpress.XtraEditors;
using Syrenor.Zaldevex.Data.OleDb.ExtensionMethods;
using Syrenor.Zaldevex.Interfaces.Data;
using System;
using System.Data.OleDb;
using System.Windows.Forms;

namespace Syrenor.Zaldevex.UserInterface.DatabaseUpdater.Modules
{
    public class Update2812To2813 : BaseUpdateModule
    {
        public Update2812To2813(ISysConfigRepository sysConfigRepository) : base(sysConfigRepository)
        {
        }

        public override int VersionNoFrom => 2812;
        public override string VersionNoTo => "V4.28.13";
        public override int StepCount => 3;

        public override void UpdateMethod()
        {
            using var sqlConnection = new OleDbConnection(ConnectionString);

            #region "AA-BA Version 4.28.13"
            sqlConnection.Open();

            // Second connection for the UPDATE commands issued while a reader on sqlConnection is
            // still open.
            OleDbConnection sqlConnection_2 = new OleDbConnection(ConnectionString);
            sqlConnection_2.Open();

            {
                using (var command = new OleDbCommand("ALTER TABLE Insulin_Category ALTER COLUMN Category40UnitsPerMilliliter BIT NULL", sqlConnection))
                {
                    command.ExecuteNonQueryWithError();
                }
                OnStepExecuted(new EventArgs());
            }

            int tmpCategoryID = 0;
            // CategoryID is read as a string, so the DESC order is textual; the loop therefore
            // checks every row and keeps the largest value that parses as an int. For IDs 9, 12
            // and ABC the result is 12, and if none parse, tmpCategoryID stays 0.
            using (var command_2 = new OleDbCommand("SELECT Insulin_Category.CategoryID FROM Insulin_Category ORDER BY Insulin_Category.CategoryID DESC", sqlConnection))
            {
                using (var dataReader_2 = command_2.ExecuteReader())
                {
                    while (dataReader_2.Read())
                    {
                        object categoryID = dataReader_2["CategoryID"];

                        if (categoryID != null && categoryID != DBNull.Value)
                        {
                            if (int.TryParse((string)categoryID, out int tmpCategoryID_2))
                            {
                                if (tmpCategoryID_2 > tmpCategoryID)
                                {
                                    tmpCategoryID = tmpCategoryID_2;
                                }
                            }
                        }
                    }
                    dataReader_2.Close();
                }
            }
            OnStepExecuted(new EventArgs());

            bool isUpdated = false;

            // Access stores true as -1 and false as 0, so this selects products marked for 40
            // units per milliliter whose category is marked false.
            using (var command_2 = new OleDbCommand("SELECT Insulin_Category.*, Insulin.ProductID, Insulin.ProductName FROM Insulin_Category INNER JOIN Insulin ON Insulin_Category.CategoryID = Insulin.CategoryID WHERE Insulin_Category.Category40UnitsPerMilliliter = 0 AND Insulin.Product40UnitsPerMilliliter = -1", sqlConnection))
            {
                using (var dataReader_2 = command_2.ExecuteReader())
                {
                    while (dataReader_2.Read())
                    {
                        int productID = (int)dataReader_2["ProductID"];
                        string productName = (string)dataReader_2["ProductName"];
                        object categoryID = dataReader_2["CategoryID"];

                        // Only rows whose CategoryID does not parse as an int are reassigned; rows
                        // with numeric IDs are left as they are.
                        if (categoryID == null || categoryID == DBNull.Value || !int.TryParse((string)categoryID, out _))
                        {
                            // Each reassigned product takes the next number: with a maximum of 12,
                            // the first becomes 13 and the second 14. A product named Fast insulin
                            // products gets Rapid insulin products followed by that number instead
                            // of the bare number.
                            tmpCategoryID++;
                            using (var command_3 = new OleDbCommand("UPDATE Insulin SET CategoryID = ? WHERE ProductID = ?", sqlConnection_2))
                            {
                                command_3.Parameters.AddWithValue("@CategoryID", productName == "Fast insulin products" ? "Rapid insulin products" + tmpCategoryID.ToString() : tmpCategoryID.ToString());
                                command_3.Parameters.AddWithValue("@ProductID", productID);
                                command_3.ExecuteNonQueryWithError();
                            }

                            using (var command_3 = new OleDbCommand("UPDATE Insulin SET ProductName = ? WHERE ProductID = ?", sqlConnection_2))
                            {
                                command_3.Parameters.AddWithValue("@ProductName", productName);
                                command_3.Parameters.AddWithValue("@ProductID", productID);
                                command_3.ExecuteNonQueryWithError();
                            }
                            isUpdated = true;
                        }
                    }
                    dataReader_2.Close();
                }
            }
            OnStepExecuted(new EventArgs());

            // The warning appears only when at least one product was reassigned, and
            // XtraMessageBox.Show blocks until the user closes it, so the version is recorded
            // after that.
            if (isUpdated)
            {
                XtraMessageBox.Show("Produktkategorierna för insulin har uppdaterats för att inkludera ett nytt doseringsalternativ med 40 enheter per milliliter.\r\n\r\nOm insulinprodukterna används i mässstärkbehandlingar är det viktigt att granska de och korrigera eventuella felaktigheter i dossättningarna.", "Aa-BA-registret", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            #endregion
            
            UpdateDatabaseVersion(VersionNoTo);
        }
    }
}
