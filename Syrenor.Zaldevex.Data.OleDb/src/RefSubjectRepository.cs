/*
 * Reads and writes REF_SUBJECT rows, each identified by the pair CLASS_CODE and
 * SUBJECT_DESCRIPTION. GetAll times its whole read with a Stopwatch and reports the row count and
 * the elapsed milliseconds through Logger.Trace. Get returns the first matching row, or null.
 * Exists first passes both keys through Truncate with the lengths Insert uses for those columns.
 * Get, Update and Delete match on the keys as given. Every row is turned into a RefSubject by the
 * same TransferFromReader.
 */
using Syrenor.Zaldevex.Data.OleDb.Base;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;
using Syrenor.Lib.Common.Extensions;
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Diagnostics;

namespace Syrenor.Zaldevex.Data.OleDb
{

    public class RefSubjectRepository : BaseRepository, IRefSubjectRepository
    {
        public RefSubjectRepository(OleDbConnection connection) : base(connection)
        {
        }

        public IEnumerable<RefSubject> GetAll()
        {
            List<RefSubject> list = new List<RefSubject>();
            // After the loop, count always equals list.Count. It is kept only for the trace
            // message.
            int count = 0;
            // The timing covers command creation, execution, reading and mapping, but not the
            // logging.
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            // Rows are grouped by class code, and sorted by description within each class.
            using (MyOleDbCommand cmd = CreateOleDbCommand("SELECT * FROM REF_SUBJECT ORDER BY CLASS_CODE, SUBJECT_DESCRIPTION"))
            {
                OleDbDataReader rdr = cmd.ExecuteReader();

                while (rdr.Read())
                {
                    list.Add(TransferFromReader(rdr));
                    count++;
                }

                rdr.Close();
            }
            stopwatch.Stop();

            // The values fill the named placeholders in order. For example, 120 rows read in 35 ms
            // are logged as "Retrieved 120 subjects in 35 milliseconds".
            Logger.Trace("Retrieved {Count} subjects in {Milliseconds} milliseconds", count, stopwatch.ElapsedMilliseconds);

            return list;
        }

        public RefSubject Get(string classCode, string subjectDescription)
        {
            RefSubject subject = null;

            using (MyOleDbCommand cmd = CreateOleDbCommand("SELECT * FROM REF_SUBJECT WHERE (CLASS_CODE = ?) AND (SUBJECT_DESCRIPTION = ?)"))
            {
                cmd.Parameters.AddWithValue("@ClassCode", classCode);
                cmd.Parameters.AddWithValue("@SubjectDescription", subjectDescription);

                // The reader here sits in a using block, so it is disposed even if
                // TransferFromReader throws. The query has no ORDER BY, so if the key pair is
                // duplicated, the row returned is whichever one the provider gives first.
                using (OleDbDataReader rdr = cmd.ExecuteReader())
                {
                    if ((rdr != null) && (rdr.Read()))
                        subject = TransferFromReader(rdr);
                }
            }

            return subject;
        }

        public bool Exists(string classCode, string subjectDescription)
        {
            // The same Truncate lengths as Insert (15 and 50) are applied, so the comparison is
            // against the stored form of the keys.
            classCode = classCode.Truncate(15);
            subjectDescription = subjectDescription.Truncate(50);

            using (MyOleDbCommand cmd = CreateOleDbCommand("SELECT * FROM REF_SUBJECT WHERE (CLASS_CODE = ?) AND (SUBJECT_DESCRIPTION = ?)"))
            {
                cmd.Parameters.AddWithValue("@ClassCode", classCode);
                cmd.Parameters.AddWithValue("@SubjectDescription", subjectDescription);

                // With SELECT *, ExecuteScalar returns the first column of the first row. It
                // returns null only when no row matches.
                return cmd.ExecuteScalar() != null;
            }
        }

        public void Insert(RefSubject refSubject)
        {
            // The seven placeholders bind by position, in the order the parameters are added
            // below. The spacing in the VALUES string only lines each "?" up under its column
            // name.
            using (MyOleDbCommand cmd = CreateOleDbCommand("INSERT INTO REF_SUBJECT (CLASS_CODE, SUBJECT_DESCRIPTION, FICTION_IND, SORT_ORDER, DELETED_IND, DATE_CREATED, CREATED_BY) " +
                                                                     "VALUES              (?,          ?,                  ?,             ?,          ?,           ?,            ?)"))
            {
                cmd.Parameters.AddWithValue("@ClassCode", refSubject.ClassCode.Truncate(15));
                cmd.Parameters.AddWithValue("@SubjectDescription", refSubject.SubjectDescription.Truncate(50));
                cmd.Parameters.AddWithValue("@FictionInd", refSubject.FictionInd);
                // A null SortOrder becomes DBNull.Value, which stores NULL.
                cmd.Parameters.AddWithValue("@SortOrder", (object) refSubject.SortOrder ?? DBNull.Value);
                cmd.Parameters.AddWithValue("@DeletedInd", refSubject.DeletedInd);
                cmd.Parameters.AddWithValue("@DateCreated", refSubject.DateCreated.GetDateTimeWithoutMilliseconds());
                cmd.Parameters.AddWithValue("@CreatedBy", refSubject.CreatedBy.Truncate(30));

                cmd.ExecuteNonQueryErrorIfNoRows();
            }
        }
        public void Update(RefSubject refSubject)
        {
            // The key columns are only matched, never changed. They are not passed through
            // Truncate, unlike in Exists and Insert.
            using (MyOleDbCommand cmd = CreateOleDbCommand("UPDATE REF_SUBJECT SET FICTION_IND = ?, SORT_ORDER = ?, DELETED_IND = ?, LAST_UPDATED = ?, UPDATED_BY = ? WHERE (CLASS_CODE = ?) AND (SUBJECT_DESCRIPTION = ?)"))
            {
                cmd.Parameters.AddWithValue("@FictionInd", refSubject.FictionInd);
                cmd.Parameters.AddWithValue("@SortOrder", (object)refSubject.SortOrder ?? DBNull.Value);
                cmd.Parameters.AddWithValue("@DeletedInd", refSubject.DeletedInd);
                cmd.Parameters.AddWithValue("@LastUpdated", refSubject.LastUpdated.GetDateTimeWithoutMilliseconds());
                cmd.Parameters.AddWithValue("@UpdatedBy", refSubject.UpdatedBy.Truncate(30));
                // The key parameters come last because their placeholders are the last two in the
                // statement.
                cmd.Parameters.AddWithValue("@ClassCode", refSubject.ClassCode);
                cmd.Parameters.AddWithValue("@SubjectDescription", refSubject.SubjectDescription);

                cmd.ExecuteNonQueryErrorIfNoRows();
            }
        }
        public void Delete(string classCode, string subjectDescription)
        {
            using (MyOleDbCommand cmd = CreateOleDbCommand("DELETE FROM REF_SUBJECT WHERE (CLASS_CODE = ?) AND (SUBJECT_DESCRIPTION = ?)"))
            {
                cmd.Parameters.AddWithValue("@ClassCode", classCode);
                cmd.Parameters.AddWithValue("@SubjectDescription", subjectDescription);

                // No check on the affected row count: deleting a pair that does not exist silently
                // does nothing.
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// CLASS_CODE, SUBJECT_DESCRIPTION, FICTION_IND and DELETED_IND are cast directly and throw
        /// on DBNull. SORT_ORDER is read as int? here, so a value of another numeric type comes
        /// back null.
        /// </summary>
        private RefSubject TransferFromReader(OleDbDataReader rdr)
        {
            RefSubject subject = new RefSubject
            {
                ClassCode = (string)rdr["CLASS_CODE"],
                SubjectDescription = (string)rdr["SUBJECT_DESCRIPTION"],
                FictionInd = (bool)rdr["FICTION_IND"],
                SortOrder = rdr["SORT_ORDER"] as int?,
                DeletedInd = (bool)rdr["DELETED_IND"],
                DateCreated = rdr["DATE_CREATED"] as System.DateTime?,
                CreatedBy = rdr["CREATED_BY"] as string,
                LastUpdated = rdr["LAST_UPDATED"] as System.DateTime?,
                UpdatedBy = rdr["UPDATED_BY"] as string
            };

            return subject;
        }




    }
}
