/*
 * Reads and updates rows of ABRA_BD_PAYMENT_TYPE as BdPaymentType objects, keyed on the
 * PAYMENT_TYPE column. GetAll and Get share DataReaderMapToModel to turn the current reader row
 * into a model. Update writes every editable column back in one parameterised statement. Each
 * method builds and disposes its own command on the connection held by the base class.
 */
using Syrenor.Zaldevex.Data.OleDb.Base;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;
using Syrenor.Lib.Common.Extensions;
using System;
using System.Collections.Generic;
using System.Data.OleDb;

namespace Syrenor.Zaldevex.Data.OleDb
{
    public class BdPaymentTypeRepository : BaseRepository, IBdPaymentTypeRepository
    {
        public BdPaymentTypeRepository(OleDbConnection connection) : base(connection)
        {
        }

        public IEnumerable<BdPaymentType> GetAll()
        {
            var paymentTypeList = new List<BdPaymentType>();
            // Returns all rows, deleted ones included, in provider order; an empty table yields an
            // empty list.
            using (var command = CreateOleDbCommand("SELECT * FROM ABRA_BD_PAYMENT_TYPE"))
            {
                var reader = command.ExecuteReader();
                while (reader.Read())
                {
                    paymentTypeList.Add(DataReaderMapToModel(reader));
                }
                reader.Close();
            }

            return paymentTypeList;
        }

        /// <summary>
        /// Returns null when no row matches; on a match the reader is closed by its using block.
        /// </summary>
        public BdPaymentType Get(string paymentTypeCode)
        {
            using (var command = CreateOleDbCommand("SELECT * FROM ABRA_BD_PAYMENT_TYPE where PAYMENT_TYPE = @PAYMENT_TYPE"))
            {
                command.Parameters.AddWithValue("@PAYMENT_TYPE", paymentTypeCode);

                using (var reader = command.ExecuteReader())
                {
                    // The model is built before the return leaves the using block, so the reader
                    // is still open while the row is read; only the first match is used.
                    if (reader.Read())
                        return DataReaderMapToModel(reader);

                    reader.Close();
                }
            }
            return null;
        }

        public void Update(BdPaymentType bdPaymentType)
        {
            using (var command = CreateOleDbCommand(
                @"UPDATE ABRA_BD_PAYMENT_TYPE SET DESCRIPTION = @DESCRIPTION, 
                    SORT_ORDER = @SORT_ORDER, 
                    DELETED_IND = @DELETED_IND, 
                    LAST_UPDATED = @LAST_UPDATED, UPDATED_BY = @UPDATED_BY
                    WHERE PAYMENT_TYPE = @PAYMENT_TYPE;"))
            {

                // Only null or empty descriptions become NULL. A whitespace-only value such as "
                // " is stored as given, without truncation.
                command.Parameters.AddWithValue("@DESCRIPTION", string.IsNullOrEmpty(bdPaymentType.Description) ? DBNull.Value : (object)bdPaymentType.Description);
                // A missing SortOrder is written as DBNull.Value, which the mapper reads back as
                // null.
                command.Parameters.AddWithValue("@SORT_ORDER", bdPaymentType.SortOrder ?? (object)DBNull.Value);
                command.Parameters.AddWithValue("@DELETED_IND", bdPaymentType.DeletedInd);
                command.Parameters.AddWithValue("@LAST_UPDATED", bdPaymentType.LastUpdated.GetDateTimeWithoutMilliseconds());
                command.Parameters.AddWithValue("@UPDATED_BY", bdPaymentType.UpdatedBy.Truncate(30));
                // Added last so that, with OleDb's positional binding, it fills the WHERE
                // placeholder after the five SET values.
                command.Parameters.AddWithValue("@PAYMENT_TYPE", bdPaymentType.PaymentTypeCode);

                command.ExecuteNonQueryErrorIfNoRows();
            }
        }

        /// <summary>
        /// DATE_CREATED is unboxed with a cast rather than as, so a NULL there throws
        /// InvalidCastException, as does a NULL in PAYMENT_TYPE or DELETED_IND. DESCRIPTION,
        /// SORT_ORDER and the other audit columns map DBNull to null.
        /// </summary>
        BdPaymentType DataReaderMapToModel(OleDbDataReader reader)
        {
            var bdPaymentType = new BdPaymentType
            {
                PaymentTypeCode = (string)reader["PAYMENT_TYPE"],
                Description = reader["DESCRIPTION"] as string,
                SortOrder = reader["SORT_ORDER"] as short?,
                DeletedInd = (bool)reader["DELETED_IND"],
                DateCreated = (DateTime?)reader["DATE_CREATED"],
                CreatedBy = reader["CREATED_BY"] as string,
                LastUpdated = reader["LAST_UPDATED"] as DateTime?,
                UpdatedBy = reader["UPDATED_BY"] as string,
            };
            return bdPaymentType;
        }
    }
}
