/*
 * Exposes each Dewey number range with its background and label colour codes, plus the colour
 * numbers those codes map to, as read-only view models. The class supplies three SQL fragments and
 * a row mapper by overriding members of BaseReadableRepository, which is what calls them. Each row
 * joins the range table to the colour table once per code, so no lookups are needed after the
 * query.
 */
using Syrenor.Zaldevex.Data.OleDb.Base;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;
using System;
using System.Data;
using System.Data.OleDb;

namespace Syrenor.Zaldevex.Data.OleDb
{
    public class BdDeweyColourViewModelRepository : BaseReadableRepository<BdDeweyColourViewModel>, IBdDeweyColourViewModelRepository
    {
        public BdDeweyColourViewModelRepository(OleDbConnection connection)
            : base(connection)
        {
        }

        public override string SelectSql
        {
            get
            {
                // BD_COLOUR is joined twice, under the aliases COLOUR and LABEL_COLOUR, so that
                // both colour numbers come back in one row. Both joins are inner, so a range whose
                // COLOUR_CODE or LABEL_COLOUR_CODE has no match in BD_COLOUR is left out of the
                // results. The parentheses nest the first join inside the second.
                return
                    @"SELECT BD_DEWEY_COLOUR.COLOUR_ID,
                           BD_DEWEY_COLOUR.DEWEY_NO_FROM,
                           BD_DEWEY_COLOUR.DEWEY_NO_TO,
                           BD_DEWEY_COLOUR.DESCRIPTION,
                           BD_DEWEY_COLOUR.COLOUR_CODE,
                           BD_DEWEY_COLOUR.LABEL_COLOUR_CODE,
                           BD_DEWEY_COLOUR.SORT_ORDER,
                           BD_DEWEY_COLOUR.DELETED_IND,
                           BD_DEWEY_COLOUR.DATE_CREATED,
                           BD_DEWEY_COLOUR.CREATED_BY,
                           BD_DEWEY_COLOUR.LAST_UPDATED,
                           BD_DEWEY_COLOUR.UPDATED_BY,
                           COLOUR.COLOUR_NO AS BACKGROUND_COLOUR_NO,
                           LABEL_COLOUR.COLOUR_NO AS FOREGROUND_COLOUR_NO
                      FROM ((BD_DEWEY_COLOUR BD_DEWEY_COLOUR
                             INNER JOIN BD_COLOUR COLOUR
                                ON (BD_DEWEY_COLOUR.COLOUR_CODE =
                                                             COLOUR.COLOUR_CODE))
                            INNER JOIN
                            BD_COLOUR LABEL_COLOUR
                               ON (BD_DEWEY_COLOUR.LABEL_COLOUR_CODE =
                                                       LABEL_COLOUR.COLOUR_CODE))";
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
                // DEWEY_NO_FROM is read as a string, so this is a text sort: "100" comes before
                // "20". The leading space keeps the clause apart from any text placed before it.
                return " ORDER BY DEWEY_NO_FROM";
            }
        }

        /// <summary>
        /// Columns cast directly must hold a value, because a DBNull there throws. Columns read
        /// with "as" turn DBNull into null. For SORT_ORDER, a stored type other than a 16-bit
        /// integer also gives null rather than an error.
        /// </summary>
        protected override BdDeweyColourViewModel TransferFromReader(IDataReader rdr)
        {
            BdDeweyColourViewModel result = new BdDeweyColourViewModel
            {
                ColourId = (int)rdr["COLOUR_ID"],
                DeweyNoFrom = (string)rdr["DEWEY_NO_FROM"],
                DeweyNoTo = (string)rdr["DEWEY_NO_TO"],
                Description = rdr["DESCRIPTION"] as string,
                ColourCode = (string)rdr["COLOUR_CODE"],
                LabelColourCode = (string)rdr["LABEL_COLOUR_CODE"],
                SortOrder = rdr["SORT_ORDER"] as short?, 
                DeletedInd = (bool) rdr["DELETED_IND"],
                DateCreated = rdr["DATE_CREATED"] as DateTime?,
                CreatedBy = rdr["CREATED_BY"] as string,
                LastUpdated = rdr["LAST_UPDATED"] as DateTime?,
                UpdatedBy = rdr["UPDATED_BY"] as string,
                BackgroundColourNo = (int)rdr["BACKGROUND_COLOUR_NO"],
                ForegroundColourNo = (int)rdr["FOREGROUND_COLOUR_NO"]
            };

            return result;
        }
    }
}
