/*
 * Reads and writes borrowing records in the tblTrans table over an OLE DB connection, with
 * commands created through CreateOleDbCommand from the base repository. Every read maps a reader
 * row to a Trans through TransferFromReader. Writes set LastUpdated to the current time and
 * UpdatedBy to the current user name. A record's state comes from two nullable dates: with neither
 * DateReturned nor DateLost set it is open, with DateReturned it is returned, and with DateLost it
 * is lost. FindLastTransactionByBarcode and FindOpenTransaction read that state, while
 * UpdateDateReturned, UpdateLostDate and UnLose change it. The bulk methods shift date columns
 * across the whole table by a number of days.
 */
using NLog;
using Syrenor.Zaldevex.Common.Helpers;
using Syrenor.Zaldevex.Data.OleDb.Base;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;
using Syrenor.Lib.Common.Extensions;
using System;
using System.Data;
using System.Data.OleDb;
using System.Linq;

namespace Syrenor.Zaldevex.Data.OleDb
{
    public class TransRepository : BaseReadableRepository<Trans>, ITransRepository
    {

        /// <summary>
        /// The connection is handed to the base class, and nothing in this class opens or closes
        /// it.
        /// </summary>
        public TransRepository(OleDbConnection connection) : base(connection)
        {
        }

        /// <summary>
        /// GetTransaction and FindLastTransactionByBarcode append their own WHERE clause to this
        /// text, so it must not carry a WHERE or ORDER BY of its own.
        /// </summary>
        public override string SelectSql => "Select * from tblTrans";

        public override string GroupBySql => string.Empty;

        /// <summary>
        /// The leading space lets this text be appended straight after other SQL without running
        /// words together.
        /// </summary>
        public override string OrderBySql => " Order By YEAR_CODE, CLAS_CODE";



        public Trans FindOpenTransaction(string barcode)
        {
            // The lookup prefers an open loan for the barcode and falls back to a returned one, so
            // the check below turns a returned or lost loan into null. Null also comes back when
            // the barcode has no loans at all.
            Trans trn = FindLastTransactionByBarcode(barcode);

            // When the lookup finds nothing, both tests are false and trn, which is null, is
            // returned as it stands.
            return trn?.DateReturned != null || trn?.DateLost != null ? null : trn;
        }

        /// <summary>
        /// Returns null when no row has the id, and only the first row of the reader is mapped.
        /// </summary>
        public Trans GetTransaction(long trnId)
        {
            Trans trn = null;

            string sql = SelectSql + " WHERE TRAN_ID = @TrnId";

            using (MyOleDbCommand command = CreateOleDbCommand(sql))
            {
                command.Parameters.AddWithValue("@TrnId", trnId);
                OleDbDataReader rdr = command.ExecuteReader();
                if (rdr.Read())
                {
                    trn = TransferFromReader(rdr);
                }
                // The reader is closed before the command is disposed, so the connection is free
                // for the next command run on it.
                rdr.Close();
            }
            return trn;
        }



        /// <summary>
        /// Returns the new TRAN_ID. Optional text fields that are null, empty or only whitespace
        /// are stored as NULL, and optional dates that are null are stored as NULL.
        /// </summary>
        public long Insert(Trans trans)
        {

            long newTrnId;

            using (MyOleDbCommand command =
                CreateOleDbCommand(@"INSERT INTO tblTrans (Barcode, PERSON_ID, DateBorrowed, DueDate, DateReturned, DateLost, CLAS_CODE, YEAR_CODE, YEAR_NO, GENDER, DateCreated, CreatedBy,  Damaged, DamageRecordedBy, DamageDateEntered, DamagedRepairable, ReturnedBy, LossRecordedBy,  FIRST_NAMES, SURNAME)
                                        VALUES (@Barcode,@PersonId,@DateBorrowed,@DueDate, @DateReturned,@DateLost,@ClsCode,@YearCode,@YearNo,@Gender, @DateCreated,@CreatedBy, @Damaged, @DamageRecordedBy, @DamageDateEntered, @DamagedRepairable, @ReturnedBy, @LossRecordedBy, @FirstNames, @Surname)"))
            {

                // Every parameter is positional under OLE DB, so this list must stay in the same
                // order as the VALUES list. The text lengths passed to Truncate (25, 15, 30, 50)
                // match the column widths this code writes.
                command.Parameters.AddWithValue("@Barcode", trans.Barcode.Truncate(25));
                command.Parameters.AddWithValue("@PersonId", trans.PersonId);
                command.Parameters.AddWithValue("@DateBorrowed", trans.DateBorrowed.GetDateTimeWithoutMilliseconds());
                command.Parameters.AddWithValue("@DueDate", trans.DueDate.GetDateTimeWithoutMilliseconds());
                // A missing value is passed as DBNull.Value because a plain null parameter value
                // is not sent as a database NULL.
                command.Parameters.AddWithValue("@DateReturned", trans.DateReturned == null ? (object)DBNull.Value : trans.DateReturned.GetDateTimeWithoutMilliseconds());
                command.Parameters.AddWithValue("@DateLost", trans.DateLost == null ? (object)DBNull.Value : trans.DateLost.GetDateTimeWithoutMilliseconds());
                // A ClsCode of "" or "   " becomes NULL, and any other value is passed through
                // Truncate(15).
                command.Parameters.AddWithValue("@ClsCode", !string.IsNullOrWhiteSpace(trans.ClsCode) ? trans.ClsCode.Truncate(15) : (object)DBNull.Value);
                command.Parameters.AddWithValue("@YearCode", !string.IsNullOrWhiteSpace(trans.YearCode) ? trans.YearCode.Truncate(15) : (object)DBNull.Value);
                // The (object) cast is needed because both branches of the conditional operator
                // must have one type, and DBNull cannot share a type with short?.
                command.Parameters.AddWithValue("@YearNo", trans.YearNo != null ? (object)trans.YearNo : DBNull.Value);
                // Gender, Barcode and CreatedBy get no DBNull fallback, unlike the optional text
                // fields, so callers must supply them.
                command.Parameters.AddWithValue("@Gender", trans.Gender.Truncate(15));
                command.Parameters.AddWithValue("@DateCreated", trans.DateCreated.GetDateTimeWithoutMilliseconds());
                command.Parameters.AddWithValue("@CreatedBy", trans.CreatedBy.Truncate(30));

                command.Parameters.AddWithValue("@Damaged", trans.Damaged);
                command.Parameters.AddWithValue("@DamageRecordedBy", !string.IsNullOrWhiteSpace(trans.DamageRecordedBy) ? trans.DamageRecordedBy.Truncate(30) : (object)DBNull.Value);
                command.Parameters.AddWithValue("@DamageDateEntered", trans.DamageDateEntered == null ? (object)DBNull.Value : trans.DamageDateEntered.GetDateTimeWithoutMilliseconds());
                command.Parameters.AddWithValue("@DamagedRepairable", trans.DamagedRepairable != null ? (object)trans.DamagedRepairable : DBNull.Value);
                command.Parameters.AddWithValue("@ReturnedBy", !string.IsNullOrWhiteSpace(trans.ReturnedBy) ? trans.ReturnedBy.Truncate(30) : (object)DBNull.Value);

                command.Parameters.AddWithValue("@LossRecordedBy", !string.IsNullOrWhiteSpace(trans.LossRecordedBy) ? trans.LossRecordedBy.Truncate(30) : (object)DBNull.Value);

                command.Parameters.AddWithValue("@FirstNames", !string.IsNullOrWhiteSpace(trans.FirstNames) ? trans.FirstNames.Truncate(50) : (object)DBNull.Value);
                // Surname is tested with IsNullOrEmpty, unlike the other text fields, so a surname
                // made only of whitespace is stored as it stands instead of as NULL.
                command.Parameters.AddWithValue("@Surname", !string.IsNullOrEmpty(trans.Surname) ? trans.Surname.Truncate(50) : (object)DBNull.Value);

                command.ExecuteNonQueryErrorIfNoRows();

                // @@IDENTITY has to be read on the same connection straight after the insert so
                // that it gives back this row's TRAN_ID.
                command.CommandText = "SELECT @@IDENTITY";

                // ExecuteScalar returns the identity as an object, and its text is parsed, so
                // whatever numeric type the provider uses ends up as a long.
                newTrnId = long.Parse(command.ExecuteScalar().ToString());
            }

            return newTrnId;

        }





        /// <summary>
        /// After this runs, FindOpenTransaction gives null for the barcode unless another open row
        /// exists, and FindLastTransactionByBarcode can still return this row through its second
        /// query.
        /// </summary>
        public void UpdateDateReturned(long trnId, DateTime dateReturned, string returnedBy)
        {
            using (MyOleDbCommand command = CreateOleDbCommand("UPDATE tblTrans SET DateReturned = @DateReturned, LastUpdated = @LastUpdated, UpdatedBy = @UpdatedBy, ReturnedBy = @ReturnedBy WHERE TRAN_ID = @TrnId"))
            {
                command.Parameters.AddWithValue("@DateReturned", dateReturned.GetDateTimeWithoutMilliseconds());
                command.Parameters.AddWithValue("@LastUpdated", DateTime.Now.GetDateTimeWithoutMilliseconds());
                // UpdatedBy is the current user, while ReturnedBy is the value the caller passes,
                // so the two may differ.
                command.Parameters.AddWithValue("@UpdatedBy", UserHelper.GetUserName().Truncate(30));
                command.Parameters.AddWithValue("@ReturnedBy", returnedBy.Truncate(30));
                command.Parameters.AddWithValue("@TrnId", trnId);
                command.ExecuteNonQueryErrorIfNoRows();
            }
        }

        /// <summary>
        /// Marks the record lost as of now and stores the current user as LossRecordedBy. A lost
        /// record drops out of both queries in FindLastTransactionByBarcode and is counted by
        /// BooksLostCount, and UnLose reverses the change.
        /// </summary>
        public void UpdateLostDate(long trnId)
        {
            using (MyOleDbCommand command = CreateOleDbCommand("UPDATE tblTrans SET DateLost = @DateLost,  LossRecordedBy = @LossRecordedBy, LastUpdated = @LastUpdated, UpdatedBy = @UpdatedBy WHERE TRAN_ID = @TrnId"))
            {
                // DateTime.Now is read separately for DateLost and for LastUpdated, so the two
                // values can differ by a second if a boundary falls between the reads.
                command.Parameters.AddWithValue("@DateLost", DateTime.Now.GetDateTimeWithoutMilliseconds());
                command.Parameters.AddWithValue("@LossRecordedBy", UserHelper.GetUserName().Truncate(30));
                command.Parameters.AddWithValue("@LastUpdated", DateTime.Now.GetDateTimeWithoutMilliseconds());
                command.Parameters.AddWithValue("@UpdatedBy", UserHelper.GetUserName().Truncate(30));
                command.Parameters.AddWithValue("@TrnId", trnId);
                command.ExecuteNonQueryErrorIfNoRows();
            }
        }

        /// <summary>
        /// Counts every row for the person, whether open, returned or lost, so the result is a
        /// lifetime total and not the number currently out.
        /// </summary>
        public int BooksIssuedCount(long personId)
        {
            using (MyOleDbCommand command = CreateOleDbCommand("Select count(*) from tblTrans where PERSON_ID = @PERSON_ID"))
            {

                command.Parameters.AddWithValue("@PERSON_ID", personId);

                // The direct (int) cast expects the provider to return COUNT as a 32-bit integer,
                // and a different boxed type would throw InvalidCastException.
                return (int)command.ExecuteScalar();
            }
        }

        /// <summary>
        /// Counts only rows with DateLost set, and UnLose clears DateLost, which lowers this count.
        /// </summary>
        public int BooksLostCount(long personId)
        {
            using (MyOleDbCommand command = CreateOleDbCommand("Select count(*) from tblTrans where PERSON_ID = @PERSON_ID AND DateLost IS NOT NULL"))
            {

                command.Parameters.AddWithValue("@PERSON_ID", personId);

                return (int)command.ExecuteScalar();
            }
        }

        /// <summary>
        /// Only DueDate changes, so a renewal keeps the original DateBorrowed.
        /// </summary>
        public void UpdateDueDate(long trnId, DateTime newRenewalDate)
        {
            using (MyOleDbCommand command = CreateOleDbCommand("UPDATE tblTrans SET DueDate = @DueDate, LastUpdated = @LastUpdated, UpdatedBy = @UpdatedBy WHERE TRAN_ID = @TrnId"))
            {
                command.Parameters.AddWithValue("@DueDate", newRenewalDate.GetDateTimeWithoutMilliseconds());
                command.Parameters.AddWithValue("@LastUpdated", DateTime.Now.GetDateTimeWithoutMilliseconds());
                command.Parameters.AddWithValue("@UpdatedBy", UserHelper.GetUserName().Truncate(30));
                command.Parameters.AddWithValue("@TrnId", trnId);
                command.ExecuteNonQueryErrorIfNoRows();
            }
        }

        /// <summary>
        /// For example, a barcode with one returned row and one open row gives the open row, a
        /// barcode with only a returned row gives that row, and a barcode with only lost rows gives
        /// null.
        /// </summary>
        public Trans FindLastTransactionByBarcode(string barcode)
        {
            Trans trn = null;

            // Each query keeps only the first matching row without an ORDER BY, so when several
            // rows match, the one returned depends on the database. Lost loans are never returned
            // by either query.
            string sql = SelectSql + " WHERE BARCODE = @Barcode and DateReturned is null and DateLost is null";

            using (MyOleDbCommand command = CreateOleDbCommand(sql))
            {
                command.Parameters.AddWithValue("@Barcode", barcode);

                OleDbDataReader rdr = command.ExecuteReader();
                if (rdr.Read())
                {
                    trn = TransferFromReader(rdr);
                }
                rdr.Close();
            }

            // The second query runs only when the first found no open row.
            if (trn == null)
            {
                sql = SelectSql + " WHERE BARCODE = @Barcode and DateReturned is not null and DateLost is null ";

                using (MyOleDbCommand command = CreateOleDbCommand(sql))
                {
                    command.Parameters.AddWithValue("@Barcode", barcode);

                    OleDbDataReader rdr = command.ExecuteReader();
                    if (rdr.Read())
                    {
                        trn = TransferFromReader(rdr);
                    }
                    rdr.Close();
                }
            }

            return trn;
        }

        /// <summary>
        /// The row is removed outright, so it no longer counts in BooksIssuedCount or
        /// BooksLostCount.
        /// </summary>
        public void Delete(long trnId)
        {
            using (MyOleDbCommand command = CreateOleDbCommand("DELETE FROM tblTrans WHERE TRAN_ID = @TrnId"))
            {
                command.Parameters.AddWithValue("@TrnId", trnId);
                // Unlike the other writes, this does not raise an error when the id matches no
                // row.
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The maximum is taken over all rows, whatever their returned or lost state.
        /// </summary>
        public DateTime? GetDateBorrowedMax()
        {
            using (MyOleDbCommand command = CreateOleDbCommand("Select Max(DateBorrowed) from tblTrans "))
            {
                // "as DateTime?" gives null when the table is empty, because MAX then returns
                // DBNull.
                return command.ExecuteScalar() as DateTime?;
            }
        }

        public void UpdateDateBorrowedAndDueDatesAllRecords(int daysToAdd)
        {
            // daysToAdd is formatted straight into the SQL. It is an int, so only digits and a
            // sign can appear. For example, 7 moves a DueDate of 10 March to 17 March, and -7
            // moves it back. There is no WHERE clause, so every row in tblTrans is changed.
            string sql = string.Format("UPDATE tblTrans SET DateBorrowed = DateAdd('d',{0},DateBorrowed),", daysToAdd) +
                         string.Format("DueDate = DateAdd('d',{0},DueDate), LastUpdated = @LastUpdated, UpdatedBy = @UpdatedBy ", daysToAdd);

            // DateBorrowed and DueDate move by the same number of days, so each row's loan period
            // keeps its length.
            using (MyOleDbCommand command = CreateOleDbCommand(sql))
            {
                command.Parameters.AddWithValue("@LastUpdated", DateTime.Now.GetDateTimeWithoutMilliseconds());
                // This UpdatedBy value is not truncated to 30 characters as it is in the per-row
                // updates.
                command.Parameters.AddWithValue("@UpdatedBy", UserHelper.GetUserName());
                // This uses plain ExecuteNonQuery, so an empty table raises no error.
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// For example, a daysToAdd of 3 moves a DateReturned of 1 May to 4 May, and open rows keep
        /// their NULL.
        /// </summary>
        public void UpdateDatesReturnedAllRecords(int daysToAdd)
        {
            // Rows with a NULL DateReturned are filtered out so that only dates that already exist
            // are moved.
            string sql = string.Format("UPDATE tblTrans SET DateReturned = DateAdd('d',{0},DateReturned), ", daysToAdd) +
                         "LastUpdated = @LastUpdated, UpdatedBy = @UpdatedBy WHERE DateReturned IS NOT NULL";

            using (MyOleDbCommand command = CreateOleDbCommand(sql))
            {
                command.Parameters.AddWithValue("@LastUpdated", DateTime.Now.GetDateTimeWithoutMilliseconds());
                command.Parameters.AddWithValue("@UpdatedBy", UserHelper.GetUserName());
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// A row's dates keep the same gaps between them only when the same daysToAdd is passed to
        /// all three bulk methods.
        /// </summary>
        public void UpdateDatesLostAllRecords(int daysToAdd)
        {
            string sql = string.Format("UPDATE tblTrans SET DateLost = DateAdd('d',{0},DateLost), ", daysToAdd) +
                         "LastUpdated = @LastUpdated, UpdatedBy = @UpdatedBy WHERE DateLost IS NOT NULL";

            using (MyOleDbCommand command = CreateOleDbCommand(sql))
            {
                command.Parameters.AddWithValue("@LastUpdated", DateTime.Now.GetDateTimeWithoutMilliseconds());
                command.Parameters.AddWithValue("@UpdatedBy", UserHelper.GetUserName());
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Writes only the four damage fields of trans and finds the row by trans.TrnId, so every
        /// other field of trans is ignored here.
        /// </summary>
        public void UpdateDamageData(Trans trans)
        {
            using (MyOleDbCommand command =
                CreateOleDbCommand("UPDATE tblTrans SET Damaged = @Damaged,  DamageDateEntered = @DamageDateEntered, DamageRecordedBy = @DamageRecordedBy,  DamagedRepairable = @DamagedRepairable, LastUpdated = @LastUpdated, UpdatedBy = @UpdatedBy WHERE TRAN_ID = @TrnId"))
            {

                command.Parameters.AddWithValue("@Damaged", trans.Damaged);
                // The damage fields are written as given, with no millisecond trimming or
                // truncation, and no error is raised if the id matches no row.
                command.Parameters.AddWithValue("@DamageDateEntered", trans.DamageDateEntered ?? (object)DBNull.Value);
                // This test uses IsNullOrEmpty, so a whitespace-only DamageRecordedBy is stored,
                // whereas Insert stores NULL for it because it tests IsNullOrWhiteSpace.
                command.Parameters.AddWithValue("@DamageRecordedBy", string.IsNullOrEmpty(trans.DamageRecordedBy) ? (object)DBNull.Value : trans.DamageRecordedBy);
                command.Parameters.AddWithValue("@DamagedRepairable", trans.DamagedRepairable ?? (object)DBNull.Value);
                command.Parameters.AddWithValue("@LastUpdated", DateTime.Now.GetDateTimeWithoutMilliseconds());
                command.Parameters.AddWithValue("@UpdatedBy", UserHelper.GetUserName());
                command.Parameters.AddWithValue("@TrnId", trans.TrnId);
                command.ExecuteNonQuery();
            }
        }

        public void UnLose(long trnId)
        {
            // Clearing DateLost makes the loan count as open or returned again in
            // FindOpenTransaction and takes it out of BooksLostCount.
            using (MyOleDbCommand command = CreateOleDbCommand("UPDATE tblTrans SET DateLost = @DateLost,  LossRecordedBy = @LossRecordedBy, LastUpdated = @LastUpdated, UpdatedBy = @UpdatedBy WHERE TRAN_ID = @TrnId"))
            {
                // LossRecordedBy is cleared along with DateLost, so a row that is no longer lost
                // keeps no recorder of a loss.
                command.Parameters.AddWithValue("@DateLost", DBNull.Value);
                command.Parameters.AddWithValue("@LossRecordedBy", DBNull.Value);
                command.Parameters.AddWithValue("@LastUpdated", DateTime.Now.GetDateTimeWithoutMilliseconds());
                command.Parameters.AddWithValue("@UpdatedBy", UserHelper.GetUserName());
                command.Parameters.AddWithValue("@TrnId", trnId);
                command.ExecuteNonQueryErrorIfNoRows();
            }
        }

        /// <summary>
        /// Only the person link and the names change. A null PersonId is written as NULL, so the
        /// row then counts toward no person in BooksIssuedCount or BooksLostCount.
        /// </summary>
        public void Update(Trans trans)
        {
            using (MyOleDbCommand command = CreateOleDbCommand("UPDATE tblTrans SET PERSON_ID = @PERSON_ID,  SURNAME = @SURNAME, FIRST_NAMES = @FIRST_NAMES,  LastUpdated = @LastUpdated, UpdatedBy = @UpdatedBy WHERE TRAN_ID = @TrnId"))
            {
                command.Parameters.AddWithValue("@PERSON_ID", trans.PersonId ?? (object)DBNull.Value);
                // Surname and FirstNames are passed without a DBNull check.
                command.Parameters.AddWithValue("@SURNAME", trans.Surname);
                command.Parameters.AddWithValue("@FIRST_NAMES", trans.FirstNames);
                command.Parameters.AddWithValue("@LastUpdated", DateTime.Now.GetDateTimeWithoutMilliseconds());
                command.Parameters.AddWithValue("@UpdatedBy", UserHelper.GetUserName());
                command.Parameters.AddWithValue("@TrnId", trans.TrnId);
                command.ExecuteNonQueryErrorIfNoRows();
            }
        }



        /// <summary>
        /// Only DateBorrowed, DueDate, BARCODE and Damaged are cast directly, so a NULL in any of
        /// them throws. PERSON_ID is checked against DBNull because Convert.ToInt64 would throw on
        /// it.
        /// </summary>
        protected override Trans TransferFromReader(IDataReader rdr)
        {
            // Columns read with "as" become null on DBNull and also on a type mismatch, so YEAR_NO
            // must come back as a 16-bit integer and DamagedRepairable as a bool, or they are read
            // as null.
            return new Trans
            {
                TrnId = Convert.ToInt64(rdr["TRAN_ID"]),
                Barcode = (string)rdr["BARCODE"],
                PersonId = rdr["PERSON_ID"] != DBNull.Value ? Convert.ToInt64(rdr["PERSON_ID"]) : (long?)null,

                DateBorrowed = (DateTime)rdr["DateBorrowed"],
                DueDate = (DateTime)rdr["DueDate"],

                DateReturned = rdr["DateReturned"] as DateTime?,
                DateLost = rdr["DateLost"] as DateTime?,

                ClsCode = rdr["CLAS_CODE"] as string,
                YearCode = rdr["YEAR_CODE"] as string,
                YearNo = rdr["YEAR_NO"] as short?,
                Gender = rdr["GENDER"] as string,

                DateCreated = rdr["DateCreated"] as DateTime?,
                CreatedBy = rdr["CreatedBy"] as string,
                LastUpdated = rdr["LastUpdated"] as DateTime?,
                UpdatedBy = rdr["UpdatedBy"] as string,

                Damaged = (bool)rdr["Damaged"],
                DamageRecordedBy = rdr["DamageRecordedBy"] as string,
                DamageDateEntered = rdr["DamageDateEntered"] as DateTime?,
                DamagedRepairable = rdr["DamagedRepairable"] as bool?,
                ReturnedBy = rdr["ReturnedBy"] as string,
                LossRecordedBy = rdr["LossRecordedBy"] as string,

                FirstNames = rdr["FIRST_NAMES"] as string,
                Surname = rdr["SURNAME"] as string

            };

        }




    }
}
