/*
 * Reads and writes rows of tblRenewals over the OleDb connection handed to the base class, and
 * maps each row to a TransRenewal. Lookups by transaction id and by person and barcode share one
 * row-mapping routine, and the person and barcode queries join tblTrans to reach those columns.
 * Writes pass dates through GetDateTimeWithoutMilliseconds and user names through Truncate(30)
 * before binding. Insert reads back the new key on the same command right after the insert.
 */
using NLog;
using Syrenor.Zaldevex.Data.OleDb.Base;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;
using Syrenor.Lib.Common.Extensions;
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Linq;

namespace Syrenor.Zaldevex.Data.OleDb
{
    public class TransRenewalRepository: BaseRepository, ITransRenewalRepository
    {
        public TransRenewalRepository(OleDbConnection connection) : base(connection)
        {

        }

        public TransRenewal FindOpenTransaction(long trnId)
        {
            TransRenewal trn = null;

            // Only renewals with no DateReturned match. If several match, only the first row read
            // is returned, and null is returned when none match.
            using (MyOleDbCommand command = CreateOleDbCommand("Select * from tblRenewals where TrnId =@TrnId and DateReturned IS NULL"))
            {
                // OleDb binds parameters by position, not by name, so the order of AddWithValue
                // calls here and below must follow the order of the placeholders in the SQL.
                command.Parameters.AddWithValue("@TrnId", trnId);
                OleDbDataReader rdr = command.ExecuteReader();
                if (rdr.Read())
                {
                    trn = TransferFromReader(rdr);
                }
                rdr.Close();
            }

            return trn;
        }

        private TransRenewal TransferFromReader(OleDbDataReader rdr)
        {

            TransRenewal trn = new TransRenewal();

            // Convert.ToInt64 accepts whichever integer type the provider boxes for the column,
            // whereas a direct cast to long throws if the boxed value is an Int32.
            trn.TrnRenewalId = Convert.ToInt64(rdr["TrnRenewalId"]);
            trn.TrnId = Convert.ToInt64(rdr["TrnId"]);

            // These direct casts require non-null values, and a DBNull in either column throws
            // InvalidCastException.
            trn.DateBorrowed = (DateTime)rdr["DateBorrowed"];
            trn.DueDate = (DateTime)rdr["DueDate"];

            // as DateTime? yields null when the column holds DBNull, so these fields come back
            // null instead of throwing.
            trn.DateReturned = rdr["DateReturned"] as DateTime?;
            trn.DateCreated = rdr["DateCreated"] as DateTime?;

            trn.CreatedBy = rdr["CreatedBy"] as string;
            trn.LastUpdated = rdr["LastUpdated"] as DateTime?;
            trn.UpdatedBy = rdr["UpdatedBy"] as string;

            return trn;
        }

        public void UpdateDateReturned(long trnRenewalId, DateTime dateReturned, string returnedBy)
        {
            // The parameters below are added in the same order as the placeholders in SET and
            // WHERE, which positional binding needs.
            using (MyOleDbCommand command = CreateOleDbCommand("UPDATE tblRenewals SET DateReturned = @DateReturned, LastUpdated = @LastUpdated, UpdatedBy = @UpdatedBy WHERE TrnRenewalId = @TrnRenewalId"))
            {
                command.Parameters.AddWithValue("@DateReturned", dateReturned.GetDateTimeWithoutMilliseconds());
                command.Parameters.AddWithValue("@LastUpdated", DateTime.Now.GetDateTimeWithoutMilliseconds());
                command.Parameters.AddWithValue("@UpdatedBy", returnedBy.Truncate(30));
                command.Parameters.AddWithValue("@TrnRenewalId", trnRenewalId);
                command.ExecuteNonQueryErrorIfNoRows();
            }
        }

        public long Insert(TransRenewal transRenewal)
        {
            long newRenewalId;

            using (MyOleDbCommand command =
                CreateOleDbCommand(@"INSERT INTO tblRenewals (TrnId, DateBorrowed, DueDate, DateReturned, DateCreated, CreatedBy)
                                        VALUES (@TrnId,@DateBorrowed,@DueDate, @DateReturned,@DateCreated,@CreatedBy)"))
            {

                command.Parameters.AddWithValue("@TrnId", transRenewal.TrnId);
                command.Parameters.AddWithValue("@DateBorrowed", transRenewal.DateBorrowed.GetDateTimeWithoutMilliseconds());
                command.Parameters.AddWithValue("@DueDate", transRenewal.DueDate.GetDateTimeWithoutMilliseconds());
                // A null DateReturned has to be sent as DBNull.Value, and the object cast gives
                // both branches of the conditional a common type.
                command.Parameters.AddWithValue("@DateReturned", transRenewal.DateReturned == null ? (object)DBNull.Value : transRenewal.DateReturned.GetDateTimeWithoutMilliseconds());
                command.Parameters.AddWithValue("@DateCreated", transRenewal.DateCreated.GetDateTimeWithoutMilliseconds());
                command.Parameters.AddWithValue("@CreatedBy", transRenewal.CreatedBy.Truncate(30));

                command.ExecuteNonQueryErrorIfNoRows();

                // Reusing the same command keeps the query on the same connection, and @@IDENTITY
                // reports the last identity generated on that connection, which is this insert's
                // key.
                command.CommandText = "SELECT @@IDENTITY";

                // Parsing the string form copes with whichever numeric type the provider returns
                // for the identity.
                newRenewalId = long.Parse(command.ExecuteScalar().ToString());
            }

            return newRenewalId;

        }

        public int RenewalsCount(long personId, string barcode)
        {
            // Counts renewal rows whose transaction in tblTrans belongs to the given person and
            // barcode.
            using (MyOleDbCommand command = CreateOleDbCommand
                    (@"Select count(TrnId) from tblRenewals
                        INNER JOIN tblTrans ON tblRenewals.TrnId = tblTrans.TRAN_ID 
                        where PERSON_ID = @PERSON_ID and BARCODE = @BARCODE"))
            {

                command.Parameters.AddWithValue("@PERSON_ID", personId);
                command.Parameters.AddWithValue("@BARCODE", barcode);


                // The cast requires ExecuteScalar to return a boxed Int32. COUNT gives 0 when
                // nothing matches, not null.
                return (int)command.ExecuteScalar();
            }
        }

        public IEnumerable<TransRenewal> GetForPersonAndBarcode(long personId, string barcode)
        {

            var transrenewals = new List<TransRenewal>();

            using (MyOleDbCommand command = CreateOleDbCommand
                    (@"Select * from tblRenewals 
                        INNER JOIN tblTrans ON tblRenewals.TrnId = tblTrans.TRAN_ID 
                        where PERSON_ID = @PERSON_ID and BARCODE = @BARCODE"))
            {

                command.Parameters.AddWithValue("@PERSON_ID", personId);
                command.Parameters.AddWithValue("@BARCODE", barcode);

                OleDbDataReader rdr = command.ExecuteReader();

                while (rdr.Read())
                {
                    transrenewals.Add(TransferFromReader(rdr));
                }
                rdr.Close();

            }

            // The list is empty, never null, when no rows match.
            return transrenewals;

        }

    }
}
