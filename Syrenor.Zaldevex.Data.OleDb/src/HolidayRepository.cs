/*
 * Reads and writes holiday date ranges in tblHoliday over the OleDbConnection held by the base
 * repository. Every read path maps rows through CreateHoliday, and GetForDate finds the holiday,
 * if any, that covers a given day. Insert and Update reject a null holiday before building any
 * SQL. They pass dates through GetDateTimeWithoutMilliseconds and the audit names through
 * Truncate(30). They add parameters in placeholder order, because OLE DB binds them by position.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using Syrenor.Zaldevex.Data.OleDb.Base;
using Syrenor.Zaldevex.Data.OleDb.Helpers;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;
using Syrenor.Lib.Common.Extensions;

namespace Syrenor.Zaldevex.Data.OleDb
{
    public class HolidayRepository : BaseRepository, IHolidayRepository
    {
        public HolidayRepository(OleDbConnection connection)
            : base(connection)
        {
        }

        public IEnumerable<Holiday> GetAll()
        {
            var holidays = new List<Holiday>();

            // There is no ORDER BY, so the holidays come back in whatever order the provider
            // yields.
            using (var cmd = CreateOleDbCommand("SELECT * FROM tblHoliday"))
            using (var rdr = cmd.ExecuteReader())
            {
                while (rdr.Read())
                {
                    holidays.Add(this.CreateHoliday(rdr));
                }

                rdr.Close();
            }

            return holidays;
        }

        /// <summary>
        /// Returns null when no holiday has the id.
        /// </summary>
        public Holiday Get(long holidayId)
        {
            Holiday holiday = null;

            using (var cmd = CreateOleDbCommand(@"SELECT * FROM tblHoliday WHERE HolidayId = @HolidayId"))
            {
                cmd.Parameters.AddWithValue("@HolidayId", holidayId);

                using (var rdr = cmd.ExecuteReader())
                {
                    if (rdr.Read())
                    {
                        holiday = this.CreateHoliday(rdr);
                    }

                    rdr.Close();
                }
            }

            return holiday;
        }

        /// <summary>
        /// Throws ArgumentNullException for a null holiday. Otherwise it writes the row with its
        /// creation audit fields and returns the key the database assigned.
        /// </summary>
        public long Insert(Holiday holiday)
        {
            if (holiday == null)
                throw new ArgumentNullException("holiday", "Error creating Holiday, holiday is null");

            using (var cmd = CreateOleDbCommand("INSERT INTO tblHoliday (Description, DateFrom, DateTo, BeforeAfter, DateCreated, CreatedBy) " +
                                                      "VALUES (@Description, @DateFrom, @DateTo, @BeforeAfter, @DateCreated, @CreatedBy)"))
            {
                cmd.Parameters.AddWithValue("@Description", holiday.Description);
                cmd.Parameters.AddWithValue("@DateFrom", holiday.DateFrom.GetDateTimeWithoutMilliseconds());
                cmd.Parameters.AddWithValue("@DateTo", holiday.DateTo.GetDateTimeWithoutMilliseconds());
                cmd.Parameters.AddWithValue("@BeforeAfter", holiday.BeforeAfter);
                cmd.Parameters.AddWithValue("@DateCreated", holiday.DateCreated.GetDateTimeWithoutMilliseconds());
                cmd.Parameters.AddWithValue("@CreatedBy", holiday.CreatedBy.Truncate(30));
                cmd.ExecuteNonQueryErrorIfNoRows();

                // @@IDENTITY belongs to the connection, so it is read on the same command
                // immediately after the insert. The scalar is parsed from text, so an int such as
                // 7 becomes the long 7.
                cmd.CommandText = "SELECT @@IDENTITY";
                var newPk = long.Parse(cmd.ExecuteScalar().ToString());
                return newPk;
            }
        }

        /// <summary>
        /// Rewrites the editable and update-audit fields of the row matching HolidayId. DateCreated
        /// and CreatedBy are not in the SET list, so they stay as inserted.
        /// </summary>
        public void Update(Holiday holiday)
        {
            if (holiday == null)
                throw new ArgumentNullException("holiday", "Error creating Holiday, holiday is null");

            using (var cmd = CreateOleDbCommand("UPDATE tblHoliday SET Description = @Description, " +
                                                      "DateFrom = @DateFrom, DateTo = @DateTo, BeforeAfter = @BeforeAfter, " +
                                                      "LastUpdated = @LastUpdated, UpdatedBy = @UpdatedBy " +
                                                      "WHERE HolidayId = @HolidayId"))
            {
                cmd.Parameters.AddWithValue("@Description", holiday.Description);
                cmd.Parameters.AddWithValue("@DateFrom", holiday.DateFrom.GetDateTimeWithoutMilliseconds());
                cmd.Parameters.AddWithValue("@DateTo", holiday.DateTo.GetDateTimeWithoutMilliseconds());
                cmd.Parameters.AddWithValue("@BeforeAfter", holiday.BeforeAfter);
                cmd.Parameters.AddWithValue("@LastUpdated", holiday.LastUpdated.GetDateTimeWithoutMilliseconds());
                cmd.Parameters.AddWithValue("@UpdatedBy", holiday.UpdatedBy.Truncate(30));
                // Added last because @HolidayId is the final placeholder, in the WHERE clause.
                cmd.Parameters.AddWithValue("@HolidayId", holiday.HolidayId);
                cmd.ExecuteNonQueryErrorIfNoRows();
            }
        }


        public void Delete(long holidayId)
        {
            using (var cmd = CreateOleDbCommand("DELETE FROM tblHoliday WHERE HolidayId = @HolidayId"))
            {
                cmd.Parameters.AddWithValue("@HolidayId", holidayId);
                // Uses ExecuteNonQueryErrorIfNoRows, like Insert and Update, whereas
                // CheckListTaskRepository.Delete uses plain ExecuteNonQuery.
                cmd.ExecuteNonQueryErrorIfNoRows();
            }
        }

        /// <summary>
        /// Both ends of the range are inclusive, so a date equal to DateFrom or DateTo matches. If
        /// several holidays overlap the date, only the first row read is returned, and without an
        /// ORDER BY which one that is is not fixed. Null means no holiday covers the date.
        /// </summary>
        public Holiday GetForDate(DateTime date)
        {
            Holiday holiday = null;

            using (var cmd = CreateOleDbCommand("SELECT * FROM tblHoliday WHERE @Date >= DateFrom AND @Date <= DateTo"))
            {
                cmd.Parameters.AddWithValue("@Date", date.GetDateTimeWithoutMilliseconds());

                using (var rdr = cmd.ExecuteReader())
                {
                    if (rdr.Read())
                    {
                        holiday = this.CreateHoliday(rdr);
                    }
                }
            }

            return holiday;
        }

        /// <summary>
        /// Description, DateFrom, DateTo and BeforeAfter are hard-cast and throw
        /// InvalidCastException on DBNull. The audit columns use as casts and come back null when
        /// empty.
        /// </summary>
        private Holiday CreateHoliday(OleDbDataReader rdr)
        {
            var holiday = new Holiday
            {
                HolidayId = Convert.ToInt64(rdr["HolidayId"]),
                Description = (string)rdr["Description"],
                DateFrom = (DateTime)rdr["DateFrom"],
                DateTo = (DateTime)rdr["DateTo"],
                BeforeAfter = (string)rdr["BeforeAfter"],
                DateCreated = rdr["DateCreated"] as DateTime?,
                CreatedBy = rdr["CreatedBy"] as string,
                LastUpdated = rdr["LastUpdated"] as DateTime?,
                UpdatedBy = rdr["UpdatedBy"] as string,
            };
            return holiday;
        }
    }
}
