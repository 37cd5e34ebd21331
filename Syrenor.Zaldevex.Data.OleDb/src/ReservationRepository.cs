/*
 * Manages RESERVATION rows. Reads meant for display use SelectSql, a join that adds title, author,
 * subject, borrower name and transaction data. TransferFromReader builds a ReservationView from
 * those columns on top of the base fields mapped by TransferFromRdr. TRN_ID links a reservation to
 * the transaction that took it up: TakeUp sets it, Remove puts it back to 0, and FindOpen and
 * GetAllNotOnLoan treat 0 as still open. Insert writes a row, then runs SELECT @@IDENTITY on the
 * same command and returns the new key.
 */
using Syrenor.Zaldevex.Data.OleDb.Base;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;
using Syrenor.Lib.Common.Extensions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;

namespace Syrenor.Zaldevex.Data.OleDb
{
    public class ReservationRepository : BaseReadableRepository<ReservationView>, IReservationRepository
    {
        public ReservationRepository(OleDbConnection connection) : base(connection)
        { }

        /// <summary>
        /// TRN_TRANSACTION is RIGHT JOINed, so a reservation with no transaction still appears,
        /// with a NULL DUE_DATE. A reservation that has no match in PER_PERSON, REF_SUBJECT,
        /// dbo_BIB_TITLE, or in BIB_ITEM on both ISBN and ASSET_NBR, is dropped. Callers append
        /// their WHERE clause straight after the closing parenthesis.
        /// </summary>
        public override string SelectSql => "SELECT RESERVATION.*, TRN_TRANSACTION.DUE_DATE AS DUE_DATE, DAMAGE_IND, BARCODE, TITLE, AUTHOR, SUBJ_DESCRIPTION, SERIES_DESCRIPTION, FIRST_NAMES, SURNAME, CLS_CODE, CLS_DESCRIPTION FROM (BIB_ITEM INNER JOIN (dbo_BIB_TITLE INNER JOIN (TRN_TRANSACTION RIGHT JOIN ((PER_PERSON INNER JOIN RESERVATION ON PER_PERSON.PERSON_ID = RESERVATION.PERSON_ID) INNER JOIN REF_SUBJECT ON (RESERVATION.CLASS_CODE = REF_SUBJECT.CLASS_CODE) AND (RESERVATION.SUBJ_DESCRIPTION = REF_SUBJECT.SUBJECT_DESCRIPTION)) ON TRN_TRANSACTION.RESERVATION_ID = RESERVATION.RESERVATION_ID) ON dbo_BIB_TITLE.REF_ISBN = RESERVATION.ISBN) ON (BIB_ITEM.REF_ISBN = RESERVATION.ISBN) AND (BIB_ITEM.ASSET_NBR = RESERVATION.ASSET_NBR))";
        public override string GroupBySql => string.Empty;
        /// <summary>
        /// The query methods in this class append their own "ORDER BY RESERVE_STARTDATE" instead of
        /// reading this property.
        /// </summary>
        public override string OrderBySql => "ORDER BY RESERVE_STARTDATE";

        public Reservation FindOpen(long personId, string isbn)
        {
            Reservation reservation = null;

            // Only rows whose TRN_ID is exactly 0 match. A NULL TRN_ID does not.
            using (MyOleDbCommand cmd = CreateOleDbCommand("SELECT* FROM RESERVATION WHERE (PERSON_ID = ?) AND (ISBN = ? ) AND (TRN_ID = 0)"))
            {
                cmd.Parameters.AddWithValue("@PersonId", personId);
                cmd.Parameters.AddWithValue("@Isbn", isbn);

                OleDbDataReader rdr = cmd.ExecuteReader();

                // Only the first matching row is mapped. Any further open reservations for the
                // same person and ISBN are ignored.
                if (rdr.Read())
                    reservation = TransferFromRdr(rdr);

                rdr.Close();
            }
            return reservation;
        }


        public void TakeUp(long resId, long trnId)
        {
            // The statement puts TRN_ID before RESERVATION_ID, so trnId must be added first even
            // though it is the second argument.
            using (MyOleDbCommand cmd = CreateOleDbCommand("UPDATE RESERVATION SET TRN_ID = ? WHERE RESERVATION_ID = ?"))
            {
                cmd.Parameters.AddWithValue("@TrnId", trnId);
                cmd.Parameters.AddWithValue("@ResId", resId);

                cmd.ExecuteNonQueryErrorIfNoRows();
            }
        }

        public IEnumerable<ReservationView> GetForBorrower(long personId)
        {
            List<ReservationView> list = new List<ReservationView>();

            // The filter and ordering are appended to the joined query, so the results carry the
            // display columns that TransferFromReader reads.
            string sSQL = SelectSql + "WHERE (RESERVATION.PERSON_ID = ?) ORDER BY RESERVE_STARTDATE";

            using (MyOleDbCommand cmd = CreateOleDbCommand(sSQL))
            {
                cmd.Parameters.AddWithValue("@PersonId", personId);
                OleDbDataReader rdr = cmd.ExecuteReader();
                while (rdr.Read())
                    list.Add(TransferFromReader(rdr));

                rdr.Close();
            }

            return list;
        }

        public void Remove(long resId)
        {
            // The row is kept. Resetting TRN_ID to 0 makes the reservation open again for FindOpen
            // and GetAllNotOnLoan. Delete is the method that removes the row.
            using (MyOleDbCommand cmd = CreateOleDbCommand("UPDATE RESERVATION SET TRN_ID = 0 WHERE RESERVATION_ID = ?"))
            {
                cmd.Parameters.AddWithValue("@ResId", resId);
                cmd.ExecuteNonQuery();
            }
        }

        public long Insert(Reservation reservation)
        {
            using (MyOleDbCommand cmd = CreateOleDbCommand("INSERT INTO RESERVATION (ISBN, PERSON_ID, RESERVE_STARTDATE, TRN_ID, DATE_CREATED, CREATED_BY) VALUES (?, ?, ?, ?, ?, ?)"))
            {
                cmd.Parameters.AddWithValue("@Isbn", reservation.Isbn);
                cmd.Parameters.AddWithValue("@PersonId", reservation.PersonId);
                cmd.Parameters.AddWithValue("@ReserveStartDate", reservation.ReserveStartDate.GetDateTimeWithoutMilliseconds());
                // The parameter is typed BigInt, so both a long and DBNull go out with that type.
                // A reservation with no TrnId is stored with a NULL TRN_ID, which the TRN_ID = 0
                // filters do not match.
                cmd.Parameters.Add("@Null", OleDbType.BigInt).Value = (reservation.TrnId.HasValue) ? (object)reservation.TrnId : DBNull.Value;
                cmd.Parameters.AddWithValue("@DateCreated", reservation.DateCreated.GetDateTimeWithoutMilliseconds());
                cmd.Parameters.AddWithValue("@CreatedBy", reservation.CreatedBy.Truncate(30));

                cmd.ExecuteNonQueryErrorIfNoRows();
                
                // The same command object is reused, so this runs on the same connection. In
                // Access/Jet, @@IDENTITY returns the last AutoNumber created on that connection.
                // The scalar goes through ToString and long.Parse: for example, 42 becomes "42"
                // and then 42L.
                cmd.CommandText = "SELECT @@IDENTITY";
                long id = long.Parse(cmd.ExecuteScalar().ToString());
                return id;
            }
        }

        public IEnumerable<ReservationView> GetAllForIsbn(string isbn)
        {
            List<ReservationView> list = new List<ReservationView>();

            var sSQL = SelectSql + "WHERE (RESERVATION.ISBN = ?) ORDER BY RESERVE_STARTDATE";

            using (MyOleDbCommand cmd = CreateOleDbCommand(sSQL))
            {
                // One positional placeholder, so the name "@ISBN" has no effect on binding.
                cmd.Parameters.AddWithValue("@ISBN", isbn);
                OleDbDataReader rdr = cmd.ExecuteReader();
                while (rdr.Read())
                    list.Add(TransferFromReader(rdr));

                rdr.Close();
            }

            return list;
        }

        public IEnumerable<ReservationView> GetAllForIsbnAndBorrower(string isbn, long personId)
        {
            List<ReservationView> list = new List<ReservationView>();

            // ISBN is added before PersonId because that is the order of the placeholders in this
            // WHERE clause.
            var sSQL = SelectSql + "WHERE (RESERVATION.ISBN = ?) AND (RESERVATION.PERSON_ID = ?) ORDER BY RESERVE_STARTDATE";

            using (MyOleDbCommand cmd = CreateOleDbCommand(sSQL))
            {
                cmd.Parameters.AddWithValue("@ISBN", isbn);
                cmd.Parameters.AddWithValue("@PersonId", personId);
                OleDbDataReader rdr = cmd.ExecuteReader();
                while (rdr.Read())
                    list.Add(TransferFromReader(rdr));

                rdr.Close();
            }

            return list;
        }

        public void Delete(long reservationId)
        {
            using (MyOleDbCommand cmd = CreateOleDbCommand("DELETE FROM RESERVATION WHERE RESERVATION_ID = ?"))
            {
                cmd.Parameters.AddWithValue("@ReservationId", reservationId);
                cmd.ExecuteNonQuery();
            }
        }

        public IEnumerable<ReservationView> GetAllNotOnLoan()
        {
            List<ReservationView> list = new List<ReservationView>();

            // Here "not on loan" means TRN_ID equals 0. Rows with a NULL TRN_ID are excluded.
            string sSQL = SelectSql + "WHERE (RESERVATION.TRN_ID = 0) ORDER BY RESERVE_STARTDATE";

            using (MyOleDbCommand cmd = CreateOleDbCommand(sSQL))
            {
                OleDbDataReader rdr = cmd.ExecuteReader();
                while (rdr.Read())
                    list.Add(TransferFromReader(rdr));

                rdr.Close();
            }

            return list;
        }

        public ReservationView Get(long resId)
        {
            ReservationView view = null;

            // There is no ORDER BY. If several transactions point to this reservation, the RIGHT
            // JOIN returns several rows, and only the first one read becomes the result.
            string sSQL = SelectSql + "WHERE RESERVATION.RESERVATION_ID = ? ";
            
            using (MyOleDbCommand cmd = CreateOleDbCommand(sSQL))
            {
                cmd.Parameters.AddWithValue("@ReservationId", resId);
                OleDbDataReader rdr = cmd.ExecuteReader();
                if (rdr.Read())
                    view = TransferFromReader(rdr);

                rdr.Close();
            }

            return view;
        }

        /// <summary>
        /// Maps only the RESERVATION columns. FindOpen uses it on plain rows, and
        /// TransferFromReader uses it on joined rows, where RESERVATION.* supplies the same names.
        /// Convert.ToInt64 accepts either int or long column values.
        /// </summary>
        private Reservation TransferFromRdr(IDataReader rdr)
        {
            Reservation reservation = new Reservation();
            reservation.ResId = Convert.ToInt64(rdr["RESERVATION_ID"]);
            reservation.Isbn = (string)rdr["ISBN"];
            reservation.PersonId = Convert.ToInt64(rdr["PERSON_ID"]);
            // RESERVE_STARTDATE is cast directly, so a DBNull there throws InvalidCastException.
            reservation.ReserveStartDate = (DateTime)rdr["RESERVE_STARTDATE"];
            // The DBNull check comes first, because Convert.ToInt64 would throw on DBNull.
            reservation.TrnId = (rdr["TRN_ID"] == DBNull.Value) ? (long?)null : Convert.ToInt64(rdr["TRN_ID"]);
            reservation.DateCreated = rdr["DATE_CREATED"] as DateTime?;
            reservation.CreatedBy = rdr["CREATED_BY"] as string;
            reservation.LastUpdated = rdr["LAST_UPDATED"] as DateTime?;
            reservation.UpdatedBy = rdr["UPDATED_BY"] as string;

            return reservation;
        }


        protected override ReservationView TransferFromReader(IDataReader rdr)
        {
            var reservation = TransferFromRdr(rdr);
            
            // The base reservation is converted first, and then the joined columns are set on the
            // view that comes back.
            ReservationView view = reservation.CreateReservationView();

            // TITLE, AUTHOR, SUBJ_DESCRIPTION, FIRST_NAMES, SURNAME and CLS_CODE are cast directly
            // and throw on DBNull. CLS_DESCRIPTION uses "as" and becomes null. DUE_DATE,
            // DAMAGE_IND, BARCODE and SERIES_DESCRIPTION are selected but not read here.
            view.Title = (string)rdr["TITLE"];
            view.Author = (string)rdr["AUTHOR"];
            view.SubjDescription = (string)rdr["SUBJ_DESCRIPTION"];
            view.FirstNames = (string)rdr["FIRST_NAMES"];
            view.Surname = (string)rdr["SURNAME"];
            view.ClsCode = (string)rdr["CLS_CODE"];
            view.ClsDescription = rdr["CLS_DESCRIPTION"] as string;

            return view;
        }
    }
}
