/*
 * Exposes gender lookup rows as read-only models, ordered by their sort order. The class overrides
 * the SQL fragments and the row mapper that BaseReadableRepository uses. No grouping is applied.
 */
using Syrenor.Zaldevex.Data.OleDb.Base;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;
using System.Data;
using System.Data.OleDb;

namespace Syrenor.Zaldevex.Data.OleDb
{
    public class BdGenderRepository : BaseReadableRepository<BdGender>, IBdGenderRepository
    {
        public BdGenderRepository(OleDbConnection connection)
            : base(connection)
        {
        }

        public override string SelectSql
        {
            get
            {
                // Reads only from BD_GENDER, with no joins. Rows flagged in DELETED_IND are still
                // returned.
                return
                    @"SELECT BD_GENDER.GENDER,
                           BD_GENDER.DESCRIPTION,
                           BD_GENDER.SORT_ORDER,
                           BD_GENDER.DELETED_IND,
                           BD_GENDER.DATE_CREATED,
                           BD_GENDER.CREATED_BY,
                           BD_GENDER.LAST_UPDATED,
                           BD_GENDER.UPDATED_BY
                      FROM BD_GENDER BD_GENDER";
            }
        }

        public override string GroupBySql
        {
            get
            {
                return string.Empty;
            }
        }

        public override string OrderBySql
        {
            get
            {
                // The order of rows with a NULL SORT_ORDER among the others is left to the
                // database.
                return " ORDER BY SORT_ORDER ASC";
            }
        }

        /// <summary>
        /// GENDER and DELETED_IND are cast directly and throw on DBNull. The other columns read
        /// DBNull as null. For SORT_ORDER, a stored type other than a 16-bit integer also gives
        /// null.
        /// </summary>
        protected override BdGender TransferFromReader(IDataReader rdr)
        {
            BdGender result = new BdGender
            {
                Gender = (string)rdr["GENDER"],
                Description = rdr["DESCRIPTION"] as string,
                SortOrder = rdr["SORT_ORDER"] as short?, 
                DeletedInd = (bool) rdr["DELETED_IND"],
                DateCreated = rdr["DATE_CREATED"] as System.DateTime?,
                CreatedBy = rdr["CREATED_BY"] as string,
                LastUpdated = rdr["LAST_UPDATED"] as System.DateTime?,
                UpdatedBy = rdr["UPDATED_BY"] as string,
            };

            return result;
        }
    }
}
