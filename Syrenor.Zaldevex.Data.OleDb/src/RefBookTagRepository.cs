/*
 * Adds, removes and checks rows that pair an Isbn with a tag string over an OLE DB connection.
 * Values go to positional ? placeholders, and each command is disposed when its method ends.
 * Whether a tag is present can be tested by Isbn directly, or by a barcode that joins resolve to
 * its book.
 */
using Syrenor.Zaldevex.Data.OleDb.Base;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;
using Syrenor.Lib.Common.Extensions;
using System.Data.OleDb;

namespace Syrenor.Zaldevex.Data.OleDb
{
    public class RefBookTagRepository : BaseRepository, IRefBookTagRepository
    {

        #region Constructor

        public RefBookTagRepository(OleDbConnection connection) : base(connection)
        {

        }

        #endregion

        #region Public Methods

        public void Add(RefBookTag refBookTag)
        {
            string sql = "INSERT INTO RefBookTag (Isbn, Tag, DateCreated, CreatedBy) VALUES (?,?,?,?)";
            using (MyOleDbCommand cmd = CreateOleDbCommand(sql))
            {
                cmd.Parameters.AddWithValue("Isbn", refBookTag.Isbn);
                cmd.Parameters.AddWithValue("Tag", refBookTag.Tag);
                cmd.Parameters.AddWithValue("DateCreated", refBookTag.DateCreated.GetDateTimeWithoutMilliseconds());
                cmd.Parameters.AddWithValue("CreatedBy", refBookTag.CreatedBy.Truncate(30));
                cmd.ExecuteNonQueryErrorIfNoRows();// errors if no rows inserted...             
            }
        }

        /// <summary>
        /// Uses plain ExecuteNonQuery, so deleting a pair that does not exist passes silently,
        /// unlike Add, which uses the no-rows variant.
        /// </summary>
        public void Delete(RefBookTag refBookTag)
        {
            string sql = "DELETE FROM RefBookTag WHERE Isbn = ? AND Tag = ?";
            using (MyOleDbCommand cmd = CreateOleDbCommand(sql))
            {
                cmd.Parameters.AddWithValue("Isbn", refBookTag.Isbn);
                cmd.Parameters.AddWithValue("Tag", refBookTag.Tag);
                cmd.ExecuteNonQuery();
            }
        }

        public bool Exists(string isbn, string tag)
        {
            string sql = "SELECT 'Y' FROM RefBookTag WHERE Isbn = ? AND Tag = ?";
            using (MyOleDbCommand cmd = CreateOleDbCommand(sql))
            {
                cmd.Parameters.AddWithValue("Isbn", isbn);
                cmd.Parameters.AddWithValue("Tag", tag);
                // ExecuteScalar gives null when no row matches, and as string keeps that null, so
                // the comparison is false; returning inside the using still disposes the command.
                return cmd.ExecuteScalar() as string == "Y";
            }
        }
        #endregion

        public bool ExistsForBarcode(string barcode, string tag)
        {
            // Goes from the barcode through BarCode to its book's Isbn and then to that Isbn's
            // tags, so the result is true when the scanned copy's book carries the tag; the
            // parentheses chain the two joins in the form Access SQL expects.
            string sql = "SELECT 'Y' FROM (RefBook INNER JOIN BarCode ON RefBook.Isbn = BarCode.Isbn) INNER JOIN RefBookTag ON RefBookTag.Isbn = RefBook.Isbn WHERE BarCode.Barcode = ? AND Tag = ?";
            using (MyOleDbCommand cmd = CreateOleDbCommand(sql))
            {
                cmd.Parameters.AddWithValue("Barcode", barcode);
                cmd.Parameters.AddWithValue("Tag", tag);
                return cmd.ExecuteScalar() as string == "Y";
            }
        }
    }
}
