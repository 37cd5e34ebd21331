/*
 * Reads and writes rows of the SchoolTerm table over an OleDb connection. GetAll, Get and
 * GetForDate run a select and turn each row into a SchoolTerm through TransferFromReader, while
 * Insert, Update and Delete send parameterized commands. Every statement uses positional ?
 * markers, so parameters are bound in the order they are added and the @ names only label them.
 * Insert runs a second query on the same command to read back the new identity.
 */
namespace Syrenor.Zaldevex.Data.OleDb
{
    using System;
    using System.Collections.Generic;

    using Base;
    using Interfaces.Data;
    using Lib.Common.Extensions;
    using Model;

    public partial class SchoolTermRepository : BaseRepository, ISchoolTermRepository
    {
        #region Constructors and Destructors

        public SchoolTermRepository(OleDbConnection connection)
            : base(connection)
        {
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Returns every row ordered by SchoolTermId, or an empty list when the table is empty. The
        /// list is filled completely before the reader is closed, so callers get a finished list
        /// rather than a lazy sequence.
        /// </summary>
        public IEnumerable<SchoolTerm> GetAll()
        {
            var schoolTerms = new List<SchoolTerm>();

            using (var cmd = CreateOleDbCommand("SELECT * FROM SchoolTerm ORDER BY SchoolTermId"))
            {
                var reader = cmd.ExecuteReader();

                while (reader.Read())
                {
                    schoolTerms.Add(this.TransferFromReader(reader));
                }

                reader.Close();
            }

            return schoolTerms;
        }

        /// <summary>
        /// Returns the row whose SchoolTermId matches, or null when none does.
        /// </summary>
        public SchoolTerm Get(long schoolTermId)
        {
            SchoolTerm schoolTerm = null;

            using (var cmd = CreateOleDbCommand("SELECT * FROM SchoolTerm WHERE SchoolTermId = ?"))
            {
                cmd.Parameters.AddWithValue("@SchoolTermId", schoolTermId);

                var reader = cmd.ExecuteReader();

                if (reader.Read())
                {
                    schoolTerm = this.TransferFromReader(reader);
                }

                reader.Close();
            }

            return schoolTerm;
        }

        /// <summary>
        /// Insert a new school term.
        /// </summary>
        /// <param name="schoolTerm">A school term object, generally one that has just been created.</param>
        /// <returns>The identity as a long, of the newly inserted school term.</returns>
        /// <exception cref="ArgumentNullException">Thrown if a null school term object is passed in the transaction.</exception>
        public long Insert(SchoolTerm schoolTerm)
        {
            if (schoolTerm == null)
            {
                throw new ArgumentNullException("schoolTerm", "Null record insert.");
            }

            using (
                var cmd =
                    CreateOleDbCommand(
                                       "INSERT into SchoolTerm (Description, DateFrom, DateTo, DateCreated, CreatedBy) VALUES (?, ?, ?, ?, ?)"))
            {
                // Values must be added in the same order as the five ? markers in the INSERT,
                // since OleDb binds by position. CreatedBy is passed through Truncate(30).
                cmd.Parameters.AddWithValue("@Description", schoolTerm.Description);
                cmd.Parameters.AddWithValue("@DateFrom", schoolTerm.DateFrom.GetDateTimeWithoutMilliseconds());
                cmd.Parameters.AddWithValue("@DateTo", schoolTerm.DateTo.GetDateTimeWithoutMilliseconds());
                cmd.Parameters.AddWithValue("@DateCreated", schoolTerm.DateCreated.GetDateTimeWithoutMilliseconds());
                cmd.Parameters.AddWithValue("@CreatedBy", schoolTerm.CreatedBy.Truncate(30));
                // Unlike Delete, this uses ExecuteNonQueryErrorIfNoRows rather than plain
                // ExecuteNonQuery.
                cmd.ExecuteNonQueryErrorIfNoRows();

                // Reusing the command keeps the identity query on the same connection as the
                // insert, which @@IDENTITY needs. It must run straight after the insert so that no
                // later insert on that connection replaces the value.
                cmd.CommandText = "SELECT @@IDENTITY";
                // The scalar is parsed through its text form, so any integer type works; for
                // example, a returned 42 becomes the string "42" and then 42L.
                long insertedId = long.Parse(cmd.ExecuteScalar().ToString());
                return insertedId;
            }
        }

        /// <summary>
        /// Update a school term.
        /// </summary>
        /// <param name="schoolTerm">A school term object, generally one that has been modified.</param>
        /// <exception cref="ArgumentNullException">Thrown if a null school term object is passed in the transaction.</exception>
        public void Update(SchoolTerm schoolTerm)
        {
            if (schoolTerm == null)
            {
                throw new ArgumentNullException("schoolTerm", "Null record update.");
            }

            using (
                var cmd =
                    CreateOleDbCommand(
                                       "UPDATE SchoolTerm SET Description = ?, DateFrom = ?, DateTo = ?, LastUpdated = ?, UpdatedBy = ? WHERE SchoolTermId = ?"))
            {
                // Parameter order follows the ? markers: the five SET values come first, then
                // SchoolTermId last for the WHERE clause. DateCreated and CreatedBy are left
                // untouched by an update.
                cmd.Parameters.AddWithValue("@Description", schoolTerm.Description);
                cmd.Parameters.AddWithValue("@DateFrom", schoolTerm.DateFrom.GetDateTimeWithoutMilliseconds());
                cmd.Parameters.AddWithValue("@DateTo", schoolTerm.DateTo.GetDateTimeWithoutMilliseconds());
                cmd.Parameters.AddWithValue("@LastUpdated", schoolTerm.LastUpdated.GetDateTimeWithoutMilliseconds());
                cmd.Parameters.AddWithValue("@UpdatedBy", schoolTerm.UpdatedBy.Truncate(30));
                cmd.Parameters.AddWithValue("@SchoolTermId", schoolTerm.SchoolTermId);
                cmd.ExecuteNonQueryErrorIfNoRows();
            }
        }


        /// <summary>
        /// Deleting an id that has no row affects nothing and raises no error, since plain
        /// ExecuteNonQuery is used.
        /// </summary>
        public void Delete(long schoolTermId)
        {
            using (var cmd = CreateOleDbCommand("DELETE FROM SchoolTerm WHERE SchoolTermId = ?"))
            {
                cmd.Parameters.AddWithValue("@SchoolTermId", schoolTermId);
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Runs GetForDateSql with the date as its single positional parameter and returns the
        /// first row read, or null when no row matches.
        /// </summary>
        public SchoolTerm GetForDate(DateTime date)
        {
            SchoolTerm schoolTerm = null;
            using (var cmd = CreateOleDbCommand(GetForDateSql))
            {
                cmd.Parameters.AddWithValue("@Date1", date.GetDateTimeWithoutMilliseconds());

                var reader = cmd.ExecuteReader();

                if (reader.Read())
                {
                    schoolTerm = this.TransferFromReader(reader);
                }

                reader.Close();
            }
            return schoolTerm;
        }

        #endregion

        #region Methods

        private SchoolTerm TransferFromReader(OleDbDataReader reader)
        {
            // Description, DateFrom and DateTo use direct casts, so a DBNull in those columns
            // throws InvalidCastException. The audit columns use as, which turns DBNull into null.
            // Convert.ToInt64 accepts the id whether the column comes back as a 32- or 64-bit
            // integer.
            var schoolTerm = new SchoolTerm
            {
                SchoolTermId = Convert.ToInt64(reader["SchoolTermId"]),
                Description = (string)reader["Description"],
                DateFrom = (DateTime)reader["DateFrom"],
                DateTo = (DateTime)reader["DateTo"],
                DateCreated = reader["DateCreated"] as DateTime?,
                CreatedBy = reader["CreatedBy"] as string,
                LastUpdated = reader["LastUpdated"] as DateTime?,
                UpdatedBy = reader["UpdatedBy"] as string
            };
            return schoolTerm;
        }

        #endregion
    }
}
