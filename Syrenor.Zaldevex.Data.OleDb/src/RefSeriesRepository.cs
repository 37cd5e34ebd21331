/*
 * Reads, adds, updates and deletes rows of the REF_SERIES table with OLE DB commands built by the
 * base class on the connection passed to the constructor. Each row is found by its DESCRIPTION
 * text: Exists, Update and Delete all match on it, and none of them changes it. AddSeries fills in
 * the creator and the creation time, then hands the record to Insert, which passes text through
 * Truncate and strips milliseconds from the date before writing. GetAll maps every row through
 * TransferFromReader.
 */
using Syrenor.Zaldevex.Common.Helpers;
using Syrenor.Zaldevex.Data.OleDb.Base;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;
using Syrenor.Lib.Common.Extensions;
using System;
using System.Collections.Generic;
using System.Data.OleDb;

namespace Syrenor.Zaldevex.Data.OleDb
{


    public class RefSeriesRepository : BaseRepository, IRefSeriesRepository
    {
        public RefSeriesRepository(OleDbConnection connection) : base(connection)
        {
        }

        public IEnumerable<RefSeries> GetAll()
        {
            List<RefSeries> list = new List<RefSeries>();

            // The list comes back sorted by description text, not by SORT_ORDER.
            using (MyOleDbCommand cmd = CreateOleDbCommand("SELECT * FROM REF_SERIES ORDER BY DESCRIPTION"))
            {
                OleDbDataReader rdr = cmd.ExecuteReader();

                while (rdr.Read())
                    list.Add(TransferFromReader(rdr));

                rdr.Close();
            }

            return list;
        }

        /// <summary>
        /// DESCRIPTION and DELETED_IND are cast directly, so a DBNull in either throws
        /// InvalidCastException. The other columns use "as", which gives null for DBNull.
        /// SORT_ORDER is read as short?, so a value of any other numeric type also comes back null.
        /// </summary>
        private RefSeries TransferFromReader(OleDbDataReader rdr)
        {
            RefSeries series = new RefSeries
            {
                Description = (string)rdr["DESCRIPTION"],
                SortOrder = rdr["SORT_ORDER"] as short?,
                DeletedInd = (bool)rdr["DELETED_IND"],
                DateCreated = rdr["DATE_CREATED"] as DateTime?,
                CreatedBy = rdr["CREATED_BY"] as string,
                LastUpdated = rdr["LAST_UPDATED"] as DateTime?,
                UpdatedBy = rdr["UPDATED_BY"] as string
            };

            return series;
        }

        public void Insert(RefSeries series)
        {
            using (MyOleDbCommand cmd = CreateOleDbCommand("INSERT INTO REF_SERIES (DESCRIPTION, SORT_ORDER, DELETED_IND, DATE_CREATED, CREATED_BY) VALUES (?, ?, ?, ?, ?)"))
            {
                // Exists and Update match on the description as given, without this Truncate(50),
                // so their lookups compare against whatever text was stored here.
                cmd.Parameters.AddWithValue("@Description", series.Description.Truncate(50));
                // The cast to object lets ?? choose DBNull.Value, so a null SortOrder is stored as
                // NULL and is not passed as a CLR null.
                cmd.Parameters.AddWithValue("@SortOrder", (object)series.SortOrder ?? DBNull.Value);
                cmd.Parameters.AddWithValue("@DeletedInd", series.DeletedInd);
                cmd.Parameters.AddWithValue("@DateCreated", series.DateCreated.GetDateTimeWithoutMilliseconds());
                cmd.Parameters.AddWithValue("@CreatedBy", series.CreatedBy.Truncate(30));

                cmd.ExecuteNonQueryErrorIfNoRows();
            }
        }

        public bool Exists(string seriesDescription)
        {
            using (MyOleDbCommand cmd = CreateOleDbCommand("SELECT SERIES_ID FROM REF_SERIES WHERE DESCRIPTION = ?"))
            {
                cmd.Parameters.AddWithValue("@Description", seriesDescription);
                // ExecuteScalar returns null only when no row matches. A match whose SERIES_ID is
                // NULL returns DBNull.Value, which still counts as existing.
                return cmd.ExecuteScalar() != null;
            }
        }

        /// <summary>
        /// SortOrder is left unset, so Insert writes NULL for it. The creation time is local time,
        /// and Insert strips its milliseconds.
        /// </summary>
        public void AddSeries(String seriesDescription)
        {
            RefSeries series = new RefSeries
            {
                Description = seriesDescription,
                DeletedInd = false,
                CreatedBy = UserHelper.GetUserName(),
                DateCreated = DateTime.Now
            };
            Insert(series);
        }

        public void Update(RefSeries refSeries)
        {
            // OLE DB binds "?" placeholders by position, so the parameters below must be added in
            // this order, with Description last for the WHERE clause.
            using (MyOleDbCommand cmd = CreateOleDbCommand("UPDATE REF_SERIES SET SORT_ORDER = ?, DELETED_IND = ?, LAST_UPDATED = ?, UPDATED_BY = ? WHERE DESCRIPTION = ?"))
            {
                cmd.Parameters.AddWithValue("@SortOrder", (object)refSeries.SortOrder ?? DBNull.Value);
                cmd.Parameters.AddWithValue("@DeletedInd", refSeries.DeletedInd);
                cmd.Parameters.AddWithValue("@LastUpdated", refSeries.LastUpdated.GetDateTimeWithoutMilliseconds());
                cmd.Parameters.AddWithValue("@UpdatedBy", refSeries.UpdatedBy.Truncate(30));
                cmd.Parameters.AddWithValue("@Description", refSeries.Description);

                cmd.ExecuteNonQueryErrorIfNoRows();
            }
        }

        public void Delete(string description)
        {
            using (MyOleDbCommand cmd = CreateOleDbCommand("DELETE FROM REF_SERIES WHERE DESCRIPTION = ?"))
            {
                cmd.Parameters.AddWithValue("@Description", description);
                // Plain ExecuteNonQuery is used here, unlike Insert and Update, so a description
                // with no matching row deletes nothing and raises nothing.
                cmd.ExecuteNonQuery();
            }
        }
    }








}
