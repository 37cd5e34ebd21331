/*
 * Reads and updates the appconfig settings row. Get maps the first row the query returns, or
 * returns null when the table is empty. Update writes every editable setting, while
 * UpdateAbOnlineCredentials writes only the credentials and the audit fields. Both match the row
 * on LibraryCode and bind parameters in placeholder order, as OleDb requires. HasChanges compares
 * a caller's object against a fresh Get.
 */
using System;
using System.Data.OleDb;
using Syrenor.Zaldevex.Data.OleDb.Base;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;
using Syrenor.Lib.Common.Extensions;

namespace Syrenor.Zaldevex.Data.OleDb
{
    public class AppConfigRepository : BaseRepository, IAppConfigRepository
    {
        public AppConfigRepository(OleDbConnection connection)
            : base(connection)
        {
        }

        public AppConfig Get()
        {
            AppConfig allocConfig = null;
            // There is no WHERE or ORDER BY, so if the table holds several rows, which one comes
            // first is up to the database.
            using (var cmd = CreateOleDbCommand(@"select * from appconfig"))
            {
                var rdr = cmd.ExecuteReader();
                if (rdr.Read())
                {
                    allocConfig = TransferFromReader(rdr);
                }
                rdr.Close();
            }

            return allocConfig;
        }

        public void UpdateAbOnlineCredentials(string libraryCode, string abOnlineUsername, string abOnlinePassword, System.DateTime lastUpdated, string updatedBy)
        {
            using (var cmd = CreateOleDbCommand(@"
                update appconfig set AbOnlineUserId = :AbOnlineUsername, AbOnlinePassword = :AbOnlinePassword, LastUpdated = :LastUpdated, UpdatedBy = :UpdatedBy where LibraryCode = :LibraryCode"))
            {
                cmd.Parameters.AddWithValue("AbOnlineUsername", abOnlineUsername);
                cmd.Parameters.AddWithValue("AbOnlinePassword", abOnlinePassword);
                // Milliseconds are dropped from LastUpdated, and UpdatedBy is cut to 30
                // characters. The two credential values are bound exactly as passed.
                cmd.Parameters.AddWithValue("LastUpdated", lastUpdated.GetDateTimeWithoutMilliseconds());
                cmd.Parameters.AddWithValue("UpdatedBy", updatedBy.Truncate(30));
                cmd.Parameters.AddWithValue("LibraryCode", libraryCode);

                // A LibraryCode that matches no row affects zero rows, and this helper is called
                // to catch that case.
                cmd.ExecuteNonQueryErrorIfNoRows();
            }
        }

        public void Update(AppConfig appConfig)
        {
            using (var cmd = CreateOleDbCommand(@"
                update appconfig set BarcodeMaxLen = :BarcodeMaxLen, BarcodeAllowAlpha = :BarcodeAllowAlpha, BarcodeZerosLen = :BarcodeZerosLen, BarcodeEditMask = :BarcodeEditMask,
                AbOnlineUserId = :AbOnlineUsername, AbOnlinePassword = :AbOnlinePassword,DefaultLibraryCode = :DefaultLibraryCode, DefaultLocnCode = :DefaultLocnCode, DefaultCatStsCode = :DefaultCatStsCode, DefaultMediaCode = :DefaultMediaCode, DefaultFormatCode = :DefaultFormatCode,
                LastUpdated = :LastUpdated, UpdatedBy = :UpdatedBy where LibraryCode = :LibraryCode"))
            {
                cmd.Parameters.AddWithValue("BarcodeMaxLen", appConfig.BarcodeMaxLen);
                cmd.Parameters.AddWithValue("BarcodeAllowAlpha", appConfig.BarcodeAllowAlpha);
                cmd.Parameters.AddWithValue("BarcodeZerosLen", appConfig.BarcodeZerosLen);
                // Null, empty and whitespace-only strings are all stored as NULL here, unlike the
                // IsNullOrEmpty test in ActivityHistoryRepository. Get then reads them back as
                // null, so a saved "" does not come back as "".
                cmd.Parameters.AddWithValue("BarcodeEditMask", !string.IsNullOrWhiteSpace(appConfig.BarcodeEditMask) ? appConfig.BarcodeEditMask : DBNull.Value as object);

                cmd.Parameters.AddWithValue("AbOnlineUsername", !string.IsNullOrWhiteSpace(appConfig.AbOnlineUserId) ? appConfig.AbOnlineUserId : DBNull.Value as object);
                cmd.Parameters.AddWithValue("AbOnlinePassword", !string.IsNullOrWhiteSpace(appConfig.AbOnlinePassword) ? appConfig.AbOnlinePassword : DBNull.Value as object);

                cmd.Parameters.AddWithValue("DefaultLibraryCode", !string.IsNullOrWhiteSpace(appConfig.DefaultLibraryCode) ? appConfig.DefaultLibraryCode : DBNull.Value as object);
                cmd.Parameters.AddWithValue("DefaultLocnCode", !string.IsNullOrWhiteSpace(appConfig.DefaultLocnCode) ? appConfig.DefaultLocnCode : DBNull.Value as object);
                cmd.Parameters.AddWithValue("DefaultCatStsCode", !string.IsNullOrWhiteSpace(appConfig.DefaultCatStsCode) ? appConfig.DefaultCatStsCode : DBNull.Value as object);
                cmd.Parameters.AddWithValue("DefaultMediaCode", !string.IsNullOrWhiteSpace(appConfig.DefaultMediaCode) ? appConfig.DefaultMediaCode : DBNull.Value as object);
                cmd.Parameters.AddWithValue("DefaultFormatCode", !string.IsNullOrWhiteSpace(appConfig.DefaultFormatCode) ? appConfig.DefaultFormatCode : DBNull.Value as object);
                cmd.Parameters.AddWithValue("LastUpdated", appConfig.LastUpdated.GetDateTimeWithoutMilliseconds());
                cmd.Parameters.AddWithValue("UpdatedBy", appConfig.UpdatedBy.Truncate(30));
                // LibraryCode is used only to find the row. This method never changes it.
                cmd.Parameters.AddWithValue("LibraryCode", appConfig.LibraryCode);

                cmd.ExecuteNonQueryErrorIfNoRows();
            }
        }

        /// <summary>
        /// Reads the stored row again on every call, so the comparison reflects the database now,
        /// not the state when the caller loaded its copy.
        /// </summary>
        public bool HasChanges(AppConfig appConfig)
        {
            var dbAppConfig = Get();
            return !dbAppConfig.ObjectsAreEqual(appConfig);
        }

        /// <summary>
        /// A NULL BarcodeMaxLen or BarcodeZerosLen reads as 6, and a NULL BarcodeAllowAlpha reads
        /// as false. Non-null values are unboxed with (int) and (bool), so the columns must hold
        /// exactly those types. LibraryCode is cast directly, so a NULL there throws.
        /// </summary>
        private AppConfig TransferFromReader(OleDbDataReader rdr)
        {
            var appConfig = new AppConfig
            {
                LibraryCode = (string)rdr["LibraryCode"],
                BarcodeMaxLen = rdr["BarcodeMaxLen"] == System.DBNull.Value ? 6 : (int)rdr["BarcodeMaxLen"],
                BarcodeAllowAlpha = rdr["BarcodeAllowAlpha"] != System.DBNull.Value && (bool)rdr["BarcodeAllowAlpha"],
                BarcodeZerosLen = rdr["BarcodeZerosLen"] == System.DBNull.Value ? 6 : (int)rdr["BarcodeZerosLen"],
                BarcodeEditMask = rdr["BarcodeEditMask"] as string,
                AbOnlineUserId = rdr["AbOnlineUserId"] as string,
                AbOnlinePassword = rdr["AbOnlinePassword"] as string,
                DefaultLibraryCode = rdr["DefaultLibraryCode"] as string,
                DefaultLocnCode = rdr["DefaultLocnCode"] as string,
                DefaultCatStsCode = rdr["DefaultCatStsCode"] as string,
                DefaultMediaCode = rdr["DefaultMediaCode"] as string,
                DefaultFormatCode = rdr["DefaultFormatCode"] as string,
                DateCreated = rdr["DateCreated"] as System.DateTime?,
                CreatedBy = rdr["CreatedBy"] as string,
                LastUpdated = rdr["LastUpdated"] as System.DateTime?,
                UpdatedBy = rdr["UpdatedBy"] as string
            };
            return appConfig;
        }
    }
}
