/*
 * Reads and writes rows of the catalogue table, one row per copy keyed by a string barcode, over
 * the OleDb connection handed to the base repository. Reads start from SelectSql, append a where
 * clause on the catalogue alias a, and map each row through TransferFromReader. Writes and counts
 * use positional ? markers, which OleDb fills by parameter order and not by name, so each
 * AddWithValue sequence must follow its SQL text. The existence checks turn an EXISTS test into a
 * 'T' or 'F' scalar and compare it with "T".
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using Syrenor.Zaldevex.Data.OleDb.Base;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;
using Syrenor.Lib.Common.Extensions;

namespace Syrenor.Zaldevex.Data.OleDb
{
    public class CatalogueRepository : BaseReadableRepository<Catalogue>, ICatalogueRepository
    {
        public CatalogueRepository(OleDbConnection connection) : base(connection)
        {
        }

        #region Query

        /// <summary>
        /// The inner joins to isbn, library, library_location and catalogue_status drop any copy
        /// whose isbn, library, location pair or status code has no matching row there, so such a
        /// copy is missing from every read built on this text. The left joins to
        /// catalogue_spine_label and class keep copies with no label, with those columns coming
        /// back null.
        /// </summary>
        public override string SelectSql => @"
                select a.*,
                       b.isbn as isbn,
                       b.author as author,
                       b.title as title,
                       b.height as height,
                       b.width as width,
                       b.page_count as page_count,
                       b.date_published as date_published,
                       b.age_group_code as age_group_code,
                       b.language_code as language_code,
                       b.ol_key as ol_key,
                       c.other_isbn10 as other_isbn10,
                       c.other_isbn13 as other_isbn13,
                       c.other_lccn as other_lccn,
                       c.other_olid as other_olid,
                       c.other_oclc as other_oclc,
                       cls.full_description as class_description,
                       cls.reference_class_ind as reference_class_ind,
                       c.author_original as author_original,
                       d.lib_desc as lib_desc,
                       e.locn_desc as locn_desc,
                       f.cat_sts_desc as cat_sts_desc,
                       f.available_ind as cat_sts_available_ind,
                       c.class_code_original as class_code_original,
                       b.image_url as image_url,
                       c.date_printed as date_printed
                from catalogue a
                join isbn b
                     on a.isbn = b.isbn
                left join catalogue_spine_label c
                     on c.barcode = a.barcode
                left join class cls
                     on cls.class_code = c.class_code_original
                join library d
                     on d.lib_code = a.lib_code
                join library_location e
                     on e.lib_code = a.lib_code
                    and e.locn_code = a.locn_code
                join catalogue_status f
                     on f.cat_sts_code = a.cat_sts_code";

        /// <summary>
        /// Both clauses are empty, and the list methods below append only a where clause, so their
        /// rows come back in whatever order the database returns them.
        /// </summary>
        public override string GroupBySql => string.Empty;

        public override string OrderBySql => string.Empty;
        #endregion


        #region Commands
        /// <summary>
        /// Adds one copy. Text values go through Truncate with limits of 13 for isbn, 25 for
        /// barcode, 15 for each code, 50 for source library and 30 for created by, and ReferenceInd
        /// is passed as is.
        /// </summary>
        public void Insert(Catalogue catalogue)
        {
            const string sql = @"insert into catalogue
                                (
                                    isbn,
                                    barcode,
                                    lib_code,
                                    locn_code,
                                    cat_sts_code,
                                    reference_ind,
                                    source_library,
                                    date_created,
                                    created_by
                                )
                                VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?)";

            using (var cmd = CreateOleDbCommand(sql))
            {
                cmd.Parameters.AddWithValue("nIsbn", catalogue.Isbn.Truncate(13));
                cmd.Parameters.AddWithValue("nBarcode", catalogue.Barcode.Truncate(25));
                cmd.Parameters.AddWithValue("nLibraryCode", catalogue.LibraryCode.Truncate(15));
                cmd.Parameters.AddWithValue("nLocnCode", catalogue.LocnCode.Truncate(15));
                cmd.Parameters.AddWithValue("nCatStsCode", catalogue.CatStsCode.Truncate(15));
                cmd.Parameters.AddWithValue("nReferenceInd", catalogue.ReferenceInd);
                cmd.Parameters.AddWithValue("nSourceLibrary", catalogue.SourceLibrary.Truncate(50));
                // DateCreated is nullable and .Value is read directly, so an unset DateCreated
                // throws InvalidOperationException before anything reaches the database.
                cmd.Parameters.AddWithValue("nDateCreated", catalogue.DateCreated.Value.GetDateTimeWithoutMilliseconds());
                cmd.Parameters.AddWithValue("nCreatedBy", catalogue.CreatedBy.Truncate(30));
                cmd.ExecuteNonQueryErrorIfNoRows();
            }
        }

        /// <summary>
        /// Marks a copy lost by setting its status code to BdCatalogueStatus.CatStatusCodeLost; the
        /// same rules as UpdateStatus apply.
        /// </summary>
        public void UpdateStatusToLost(string barcode, DateTime lastUpdated, string updatedBy)
        {
            UpdateStatus(barcode, BdCatalogueStatus.CatStatusCodeLost, lastUpdated, updatedBy);
        }

        /// <summary>
        /// Changes only the status code and the two audit columns of the row with this barcode,
        /// leaving library, location and reference flag untouched. The codes are bound as given,
        /// with no Truncate call.
        /// </summary>
        public void UpdateStatus(string barcode, string catStsCode, DateTime lastUpdated, string updatedBy)
        {
            const string sql = @"update catalogue
                                 set cat_sts_code = ?,
                                     last_updated = ?,
                                     updated_by = ?
                                 where barcode = ?";

            using (var cmd = CreateOleDbCommand(sql))
            {
                cmd.Parameters.AddWithValue("nCatStsCode", catStsCode);
                cmd.Parameters.AddWithValue("nLastUpdated", lastUpdated.GetDateTimeWithoutMilliseconds());
                cmd.Parameters.AddWithValue("nUpdatedBy", updatedBy);
                // The barcode is bound last because its marker is the last one, in the where
                // clause.
                cmd.Parameters.AddWithValue("nBarcode", barcode);
                cmd.ExecuteNonQueryErrorIfNoRows();
            }
        }

        /// <summary>
        /// Counts every copy whose status code is not '5'. In SQL a null cat_sts_code also fails
        /// the &lt;&gt; test, so such rows are not counted either.
        /// </summary>
        public int CountActiveBooks()
        {
            const string sql = @"select count(*) from catalogue where cat_sts_code <> '5'";

            using (var cmd = CreateOleDbCommand(sql))
            {
                // The boxed count is unboxed straight to int, so this works only if the provider
                // returns an Int32; any other numeric type throws InvalidCastException.
                return (int) cmd.ExecuteScalar();
            }
        }

        /// <summary>
        /// Same count as above, limited to one isbn.
        /// </summary>
        public int CountActiveBooks(string isbn)
        {
            const string sql = @"select count(*) from catalogue where isbn = ? and cat_sts_code <> '5'";

            using (var cmd = CreateOleDbCommand(sql))
            {
                cmd.Parameters.AddWithValue("nIsbn", isbn);
                return (int)cmd.ExecuteScalar();
            }
        }

        /// <summary>
        /// Returns only copies of this isbn whose status code is '1'; copies in any other status
        /// are left out, and an isbn with none gives an empty list.
        /// </summary>
        public IEnumerable<Catalogue> GetAllSearchableForIsbn(string isbn)
        {
            var list = new List<Catalogue>();
            // The filter names a.isbn and a.cat_sts_code because SelectSql aliases catalogue as a
            // and also exposes b.isbn.
            var sql = SelectSql + " where a.isbn = ? and a.cat_sts_code='1'";
            using (var cmd = CreateOleDbCommand(sql))
            {
                cmd.Parameters.AddWithValue("nIsbn", isbn);
                var rdr = cmd.ExecuteReader();
                while (rdr.Read())
                {
                    list.Add(TransferFromReader(rdr));
                }

                rdr.Close();
            }

            return list;
        }

        /// <summary>
        /// Rewrites library, location, status, reference flag, source library and audit columns for
        /// the row matched by barcode, so barcode and isbn cannot be changed through this method.
        /// LibraryCode is bound as is while the other codes go through Truncate.
        /// </summary>
        public void Update(Catalogue catalogue)
        {
            const string sql = @"update catalogue
                             set lib_code = ?,
                                 locn_code = ?,
                                 cat_sts_code = ?,
                                 reference_ind = ?,
                                 source_library = ?,
                                 last_updated = ?,
                                 updated_by = ?
                             where barcode = ?";

            using (var cmd = CreateOleDbCommand(sql))
            {
                cmd.Parameters.AddWithValue("nLibraryCode", catalogue.LibraryCode);
                cmd.Parameters.AddWithValue("nLocnCode", catalogue.LocnCode.Truncate(15));
                cmd.Parameters.AddWithValue("nCatStsCode", catalogue.CatStsCode.Truncate(15));
                cmd.Parameters.AddWithValue("nReferenceInd", catalogue.ReferenceInd);
                cmd.Parameters.AddWithValue("nSourceLibrary", catalogue.SourceLibrary.Truncate(50));
                cmd.Parameters.AddWithValue("nLastUpdated", catalogue.LastUpdated.GetDateTimeWithoutMilliseconds());
                cmd.Parameters.AddWithValue("nUpdatedBy", catalogue.UpdatedBy.Truncate(30));
                cmd.Parameters.AddWithValue("nBarcodeKey", catalogue.Barcode);
                cmd.ExecuteNonQueryErrorIfNoRows();
            }
        }

        /// <summary>
        /// Barcodes are read back as strings, so max works on text order: "900" sorts above "1000".
        /// On an empty table max gives SQL NULL, the scalar is DBNull.Value, and its ToString
        /// returns an empty string.
        /// </summary>
        public string GetMaxBarcode()
        {
            const string sql = @"select max(barcode) from catalogue";

            using (var cmd = CreateOleDbCommand(sql))
            {
                return cmd.ExecuteScalar().ToString();
            }
        }

        /// <summary>
        /// Re-reads the stored copy by barcode through the base Get, passing the where fragment and
        /// its parameter, and reports a change when ObjectsAreEqual finds the stored copy and the
        /// given one differ.
        /// </summary>
        public bool HasChanges(Catalogue catalogue)
        {
            var checkCatalogue = Get("a.barcode = ?", new IDbDataParameter[] { new DbParameter("barcode", catalogue.Barcode) });
            bool hasChanges = !catalogue.ObjectsAreEqual(checkCatalogue);
            return hasChanges;
        }

        /// <summary>
        /// Moves a copy by rewriting only its library, location and audit columns. The pair is not
        /// checked here; if it has no library_location row, the inner join in SelectSql hides the
        /// copy from later reads.
        /// </summary>
        public void MoveBook(string barcode, string libraryCode, string locnCode, DateTime lastUpdated, string updatedBy)
        {
            const string sql = @"update catalogue
                             set lib_code = ?,
                                 locn_code = ?,
                                 last_updated = ?,
                                 updated_by = ?
                             where barcode = ?";

            using (var cmd = CreateOleDbCommand(sql))
            {
                cmd.Parameters.AddWithValue("nLibraryCode", libraryCode);
                cmd.Parameters.AddWithValue("nLocnCode", locnCode);
                cmd.Parameters.AddWithValue("nLastUpdated", lastUpdated.GetDateTimeWithoutMilliseconds());
                cmd.Parameters.AddWithValue("nUpdatedBy", updatedBy.Truncate(30));
                cmd.Parameters.AddWithValue("nBarcode", barcode);
                cmd.ExecuteNonQueryErrorIfNoRows();
            }
        }

        /// <summary>
        /// Returns copies at one library location in every status, unlike GetAllSearchableForIsbn.
        /// </summary>
        public IEnumerable<Catalogue> GetAllForLocation(string libraryCode, string locnCode)
        {
            var list = new List<Catalogue>();
            var sql = SelectSql + " where a.lib_code = ? and a.locn_code = ?";
            using (var cmd = CreateOleDbCommand(sql))
            {
                cmd.Parameters.AddWithValue("nLibraryCode", libraryCode);
                cmd.Parameters.AddWithValue("nLocnCode", locnCode);
                var rdr = cmd.ExecuteReader();
                while (rdr.Read())
                {
                    list.Add(TransferFromReader(rdr));
                }

                rdr.Close();
            }

            return list;
        }

        /// <summary>
        /// True when at least one copy uses this status code, false when none does.
        /// </summary>
        public bool CatStsCodeUsed(string catStsCode)
        {
            const string sql = @"select case when
                                    exists(select * from catalogue x where x.cat_sts_code = ?)
                                    then 'T' else 'F' end";

            using (var cmd = CreateOleDbCommand(sql))
            {
                cmd.Parameters.AddWithValue("nCatStsCode", catStsCode);
                return ((string)cmd.ExecuteScalar() == "T");
            }
        }

        /// <summary>
        /// Same check as CatStsCodeUsed, on the library code.
        /// </summary>
        public bool LibraryCodeUsed(string libraryCode)
        {
            const string sql = @"select case when
                                    exists(select * from catalogue x where x.lib_code = ?)
                                    then 'T' else 'F' end";

            using (var cmd = CreateOleDbCommand(sql))
            {
                cmd.Parameters.AddWithValue("nLibraryCode", libraryCode);
                return ((string)cmd.ExecuteScalar() == "T");
            }
        }

        /// <summary>
        /// Same check on a library and location pair; both codes must match on one row.
        /// </summary>
        public bool LibraryLocationUsed(string libraryCode, string locnCode)
        {
            const string sql = @"select case when
                                    exists(select * from catalogue x where x.lib_code = ? and x.locn_code = ?)
                                    then 'T' else 'F' end";

            using (var cmd = CreateOleDbCommand(sql))
            {
                cmd.Parameters.AddWithValue("nLibraryCode", libraryCode);
                cmd.Parameters.AddWithValue("nLocnCode", locnCode);
                return ((string)cmd.ExecuteScalar() == "T");
            }
        }
        /// <summary>
        /// Uses plain ExecuteNonQuery and discards the affected count, so a barcode that matches no
        /// row leaves the table unchanged and the call still returns normally.
        /// </summary>
        public void Delete(string barcode)
        {
            const string sql = @"delete from catalogue where barcode = ?";
            using (var cmd = CreateOleDbCommand(sql))
            {
                cmd.Parameters.AddWithValue("nBarcode", barcode);
                cmd.ExecuteNonQuery();
            }
        }

        #endregion
        #region Implementation
        /// <summary>
        /// Maps only catalogue columns. barcode, isbn, cat_sts_code and reference_ind use direct
        /// casts, so a DBNull in any of them throws InvalidCastException; the other columns use as,
        /// which turns DBNull into null.
        /// </summary>
        protected override Catalogue TransferFromReader(IDataReader rdr)
        {
            var catalogue = new Catalogue
            {
                Barcode = (string)rdr["barcode"],
                Isbn = (string)rdr["isbn"],
                LibraryCode = rdr["lib_code"] as string,
                LocnCode = rdr["locn_code"] as string,
                CatStsCode = (string)rdr["cat_sts_code"],
                ReferenceInd = (bool)rdr["reference_ind"],
                DateCreated = rdr["date_created"] as DateTime?,
                CreatedBy = rdr["created_by"] as string,
                LastUpdated = rdr["last_updated"] as DateTime?,
                UpdatedBy = rdr["updated_by"] as string,
                SourceLibrary = rdr["source_library"] as string
            };
            return catalogue;

        }
        
        #endregion
    }
}
