/*
 * Maps rows of the catalogue import table to SchoolLibraryCatalogueImport objects and back over
 * OLE DB. Reads build a select from allColumns, run it, and turn each row into an object with
 * TransferFromReader, which looks columns up by name. Writes build insert, update or delete SQL
 * from the same two column arrays, then bind values with TransferToCommand and
 * TransferKeysToCommand. Binding is by position, so the order of those calls and of their
 * parameters must match the placeholders in the generated SQL. Each public method creates and
 * disposes its own command, so the methods can be called in any order.
 */
namespace Syrenor.Zaldevex.Data.OleDb
{
    using Base;
    using System;
    using System.Collections.Generic;
    using System.Data.Common;


    using Interfaces.Data;
    using Model;

    /// <summary>
    /// Repository for the catalogue import staging table, read and written over OLE DB with
    /// positional "?" parameters.
    /// </summary>
    public class SchoolLibraryCatalogueImportRepository : BaseRepository, ISchoolLibraryCatalogueImportRepository
    {
        /// <summary>
        /// Column order here drives the generated SQL, and TransferToCommand must add parameters in
        /// the same order because OLE DB binds them by position, not by name.
        /// </summary>
        private readonly string[] allColumns =
            {
                SchoolLibraryCatalogueImportInfo.SlciId,
                SchoolLibraryCatalogueImportInfo.Isbn,
                SchoolLibraryCatalogueImportInfo.Barcode,
                SchoolLibraryCatalogueImportInfo.Title,
                SchoolLibraryCatalogueImportInfo.Author,
                SchoolLibraryCatalogueImportInfo.ClassCode,
                SchoolLibraryCatalogueImportInfo.SubjectDescription,
                SchoolLibraryCatalogueImportInfo.FictionInd,
                SchoolLibraryCatalogueImportInfo.FormatCode,
                SchoolLibraryCatalogueImportInfo.MediaCode,
                SchoolLibraryCatalogueImportInfo.SchemeCode,
                SchoolLibraryCatalogueImportInfo.SeriesDescription,
                SchoolLibraryCatalogueImportInfo.LevelNo,
                SchoolLibraryCatalogueImportInfo.PublisherName,
                SchoolLibraryCatalogueImportInfo.PublicationYear,
                SchoolLibraryCatalogueImportInfo.Price,
                SchoolLibraryCatalogueImportInfo.SourceLibrary,
                SchoolLibraryCatalogueImportInfo.CatStsCode,
                SchoolLibraryCatalogueImportInfo.LibraryCode,
                SchoolLibraryCatalogueImportInfo.LocnCode,
                SchoolLibraryCatalogueImportInfo.ReferenceInd,
                SchoolLibraryCatalogueImportInfo.YearNoMinAllowed,
                SchoolLibraryCatalogueImportInfo.Notes,
                SchoolLibraryCatalogueImportInfo.ImportMessage,
                SchoolLibraryCatalogueImportInfo.ImportDetailedMessage,
                SchoolLibraryCatalogueImportInfo.SourceLibraryBookRecord,
                SchoolLibraryCatalogueImportInfo.OkToProcess
            };

        /// <summary>
        /// Key columns are bound last, after the data columns, in update and delete statements.
        /// </summary>
        private readonly string[] primaryKey =
            {
                SchoolLibraryCatalogueImportInfo.SlciId
            };

        /// <summary>
        /// Every method builds its commands through the inherited CreateOleDbCommand on the
        /// connection given here. Apart from the two column arrays, the repository holds no state
        /// between calls.
        /// </summary>
        public SchoolLibraryCatalogueImportRepository(OleDbConnection connection)
            : base(connection)
        {
        }

        /// <summary>
        /// Returns every import row ordered by SlciId, and an empty list when the table is empty.
        /// </summary>
        public IEnumerable<SchoolLibraryCatalogueImport> GetAll()
        {
            // Every row is collected into this list before the method returns, so the reader is
            // already closed by the time a caller enumerates the results.
            var mySchoolLibraryCatalogueImports = new List<SchoolLibraryCatalogueImport>();
            // The ORDER BY is appended as raw text after the generated select, so no WHERE clause
            // can follow it.
            var sql = MakeSelectSql(SchoolLibraryCatalogueImportInfo.TableName, allColumns) + " ORDER BY SlciId";
            // The select text has no placeholders, so no parameters are added before it runs.
            using (var cmd = CreateOleDbCommand(sql))
            {
                // TransferFromReader reads values by column name, so the order of allColumns in
                // the SELECT list does not affect reading. Only the write side depends on that
                // order.
                var reader = cmd.ExecuteReader();
                // Each call moves to the next row. For a table with three rows, Read returns true
                // three times, then false, and the list ends with three entries in SlciId order.
                while (reader.Read())
                {
                    // A DBNull in Isbn or Barcode makes this line throw, so GetAll fails as a
                    // whole rather than skipping the bad row.
                    mySchoolLibraryCatalogueImports.Add(TransferFromReader(reader));
                }

                // The reader is closed here only after the loop has read the last row, just before
                // the using block disposes the command.
                reader.Close();
            }
            return mySchoolLibraryCatalogueImports;
        }

        /// <summary>
        /// Returns null when no row has the given SlciId.
        /// </summary>
        public SchoolLibraryCatalogueImport Get(int slciId)
        {
            // The variable stays null unless a row is read, and that null is how a missing id
            // reaches the caller.
            SchoolLibraryCatalogueImport mySchoolLibraryCatalogueImport = null;
            // This is the same select as GetAll with a filter added. The single "?" is the only
            // placeholder, so exactly one parameter has to be added.
            var sql = MakeSelectSql(SchoolLibraryCatalogueImportInfo.TableName, allColumns) + " WHERE SlciId = ?";
            using (var cmd = CreateOleDbCommand(sql))
            {
                // The parameter name is ignored by OLE DB; only its position against the single
                // "?" counts.
                cmd.Parameters.AddWithValue("@SlciId", slciId);
                // The filter uses the key column, so at most one row is expected here.
                var reader = cmd.ExecuteReader();
                // If more than one row did match, only the first is read and the rest are left
                // unread.
                if (reader.Read())
                {
                    mySchoolLibraryCatalogueImport = TransferFromReader(reader);
                }
                reader.Close();
            }
            return mySchoolLibraryCatalogueImport;
        }

        /// <summary>
        /// The primary key is passed to MakeInsertSql so the generated insert leaves it out.
        /// TransferToCommand accordingly never adds SlciId.
        /// </summary>
        public void Insert(SchoolLibraryCatalogueImport schoolLibraryCatalogueImport)
        {
            // Insert and update both take their column list from allColumns, so changing that
            // array changes both statements, and TransferToCommand must be changed to match.
            var sql = MakeInsertSql(SchoolLibraryCatalogueImportInfo.TableName, allColumns, primaryKey, true);
            // The method returns nothing and does not read the new key back, so a caller that
            // needs the generated SlciId has to look the row up another way.
            using (var cmd = CreateOleDbCommand(sql))
            {
                // Don't set the primary key: It is autoincrement.
                TransferToCommand(schoolLibraryCatalogueImport, cmd);
                // Throws when the insert affects no rows, so a silent failure to insert is not
                // possible.
                cmd.ExecuteNonQueryErrorIfNoRows();
            }
        }

        /// <summary>
        /// Data parameters are added first and the key last, matching "SET ... WHERE SlciId = ?"
        /// order; swapping the two calls would bind values to the wrong placeholders.
        /// </summary>
        public void Update(SchoolLibraryCatalogueImport schoolLibraryCatalogueImport)
        {
            // TransferToCommand adds 26 values and TransferKeysToCommand adds one more, so the
            // generated statement is expected to take 27 placeholders, with the key last.
            var sql = MakeUpdateSql(SchoolLibraryCatalogueImportInfo.TableName, allColumns, primaryKey);
            using (var cmd = CreateOleDbCommand(sql))
            {
                // Binds the 26 non-key values, Isbn first and OkToProcess last, into the SET
                // placeholders.
                TransferToCommand(schoolLibraryCatalogueImport, cmd);
                // Binds SlciId as the 27th parameter, directly after OkToProcess, for the WHERE
                // placeholder.
                TransferKeysToCommand(schoolLibraryCatalogueImport, cmd);
                // Throws if no row matched the SlciId, so updating a missing row is an error.
                cmd.ExecuteNonQueryErrorIfNoRows();
            }
        }

        /// <summary>
        /// Deleting an id that does not exist is not an error here, because plain ExecuteNonQuery
        /// is used.
        /// </summary>
        public void Delete(int slciId)
        {
            // Only primaryKey is passed, so the generated statement filters on SlciId alone and
            // needs exactly one parameter.
            var sql = MakeDeleteSql(SchoolLibraryCatalogueImportInfo.TableName, primaryKey);
            // The delete command binds no data columns, only the key, so TransferToCommand is not
            // called here.
            using (var cmd = CreateOleDbCommand(sql))
            {
                // A throwaway entity carries the id so the same key-binding helper serves update
                // and delete.
                TransferKeysToCommand(new SchoolLibraryCatalogueImport { SlciId = slciId }, cmd);
                // The returned row count is not checked, unlike Update, which goes through
                // ExecuteNonQueryErrorIfNoRows.
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Isbn and Barcode are cast directly and throw on DBNull. The other text columns become
        /// null, the nullable numbers become null, and the flag columns read DBNull as false.
        /// </summary>
        private SchoolLibraryCatalogueImport TransferFromReader(DbDataReader reader)
        {
            // DBNull is not a string, so each "as string" turns a null column into null. For the
            // flags, the && short-circuits, so the bool cast runs only when the value is not
            // DBNull. For example, a NULL FictionInd gives false without a cast. The nullable
            // numbers use a ternary: Price 4.99 unboxes to 4.99m, while NULL gives null. SlciId
            // uses a direct int cast, so the key column must come back boxed as an int.
            var mySchoolLibraryCatalogueImport = new SchoolLibraryCatalogueImport
                                                     {
                                                         SlciId = (int)reader[SchoolLibraryCatalogueImportInfo.SlciId],
                                                         Isbn = (string)reader[SchoolLibraryCatalogueImportInfo.Isbn],
                                                         Barcode =
                                                             (string)reader[SchoolLibraryCatalogueImportInfo.Barcode],
                                                         Title = reader[SchoolLibraryCatalogueImportInfo.Title] as string,
                                                         Author =
                                                             reader[SchoolLibraryCatalogueImportInfo.Author] as string,
                                                         ClassCode =
                                                             reader[SchoolLibraryCatalogueImportInfo.ClassCode] as
                                                             string,
                                                         SubjectDescription =
                                                             reader[SchoolLibraryCatalogueImportInfo.SubjectDescription]
                                                             as string,
                                                         FictionInd =
                                                             reader[SchoolLibraryCatalogueImportInfo.FictionInd] !=
                                                             DBNull.Value
                                                             && (bool)
                                                                reader[SchoolLibraryCatalogueImportInfo.FictionInd],
                                                         FormatCode =
                                                             reader[SchoolLibraryCatalogueImportInfo.FormatCode] as
                                                             string,
                                                         MediaCode =
                                                             reader[SchoolLibraryCatalogueImportInfo.MediaCode] as
                                                             string,
                                                         SchemeCode =
                                                             reader[SchoolLibraryCatalogueImportInfo.SchemeCode] as
                                                             string,
                                                         SeriesDescription =
                                                             reader[SchoolLibraryCatalogueImportInfo.SeriesDescription]
                                                             as string,
                                                         LevelNo = reader[SchoolLibraryCatalogueImportInfo.LevelNo] as
                                                                   string,
                                                         PublisherName =
                                                             reader[SchoolLibraryCatalogueImportInfo.PublisherName] as
                                                             string,
                                                         PublicationYear =
                                                             reader[SchoolLibraryCatalogueImportInfo.PublicationYear]
                                                             != DBNull.Value
                                                                 ? (int?)
                                                                   reader[SchoolLibraryCatalogueImportInfo.
                                                                       PublicationYear]
                                                                 : null,
                                                         Price =
                                                             reader[SchoolLibraryCatalogueImportInfo.Price] !=
                                                             DBNull.Value
                                                                 ? (decimal?)
                                                                   reader[SchoolLibraryCatalogueImportInfo.Price]
                                                                 : null,
                                                         SourceLibrary =
                                                             reader[SchoolLibraryCatalogueImportInfo.SourceLibrary] as
                                                             string,
                                                         CatStsCode =
                                                             reader[SchoolLibraryCatalogueImportInfo.CatStsCode] as
                                                             string,
                                                         LibraryCode =
                                                             reader[SchoolLibraryCatalogueImportInfo.LibraryCode] as
                                                             string,
                                                         LocnCode =
                                                             reader[SchoolLibraryCatalogueImportInfo.LocnCode] as
                                                             string,
                                                         ReferenceInd =
                                                             reader[SchoolLibraryCatalogueImportInfo.ReferenceInd] !=
                                                             DBNull.Value
                                                             && (bool)
                                                                reader[SchoolLibraryCatalogueImportInfo.ReferenceInd],
                                                         YearNoMinAllowed =
                                                             reader[SchoolLibraryCatalogueImportInfo.YearNoMinAllowed]
                                                             != DBNull.Value
                                                                 ? (short?)
                                                                   reader[SchoolLibraryCatalogueImportInfo.
                                                                       YearNoMinAllowed]
                                                                 : null,
                                                         Notes = reader[SchoolLibraryCatalogueImportInfo.Notes] as
                                                                 string,
                                                         ImportMessage =
                                                             reader[SchoolLibraryCatalogueImportInfo.ImportMessage] as
                                                             string,
                                                         ImportDetailedMessage =
                                                             reader[
                                                                 SchoolLibraryCatalogueImportInfo.ImportDetailedMessage
                                                                 ] as string,
                                                         SourceLibraryBookRecord =
                                                             reader[
                                                                 SchoolLibraryCatalogueImportInfo.SourceLibraryBookRecord
                                                                 ] as string,
                                                         OkToProcess =
                                                             reader[SchoolLibraryCatalogueImportInfo.OkToProcess] !=
                                                             DBNull.Value
                                                             && (bool)
                                                                reader[SchoolLibraryCatalogueImportInfo.OkToProcess]
                                                     };
            // A new object is built from each current row, so the entries GetAll adds to its list
            // do not share state.
            return mySchoolLibraryCatalogueImport;
        }

        /// <summary>
        /// Adds one parameter per non-key column in the exact order of allColumns minus SlciId.
        /// Adding, removing or reordering a column means changing both lists together.
        /// </summary>
        private void TransferToCommand(SchoolLibraryCatalogueImport schoolLibraryCatalogueImport, MyOleDbCommand cmd)
        {
            // Parameter 1 of 26. From here to OkToProcess the order follows allColumns from its
            // second entry onward, and the "@" names serve only as labels.
            cmd.Parameters.AddWithValue("@" + SchoolLibraryCatalogueImportInfo.Isbn, schoolLibraryCatalogueImport.Isbn);
            // Parameter 2. Barcode, like Isbn, is read back with a direct cast.
            cmd.Parameters.AddWithValue("@" + SchoolLibraryCatalogueImportInfo.Barcode,
                                        schoolLibraryCatalogueImport.Barcode);
            cmd.Parameters.AddWithValue("@" + SchoolLibraryCatalogueImportInfo.Title,
                                        schoolLibraryCatalogueImport.Title);
            // Parameter 4. Title and Author are the first of the text columns that read back as
            // null when empty.
            cmd.Parameters.AddWithValue("@" + SchoolLibraryCatalogueImportInfo.Author,
                                        schoolLibraryCatalogueImport.Author);
            cmd.Parameters.AddWithValue("@" + SchoolLibraryCatalogueImportInfo.ClassCode,
                                        schoolLibraryCatalogueImport.ClassCode);
            cmd.Parameters.AddWithValue("@" + SchoolLibraryCatalogueImportInfo.SubjectDescription,
                                        schoolLibraryCatalogueImport.SubjectDescription);
            // Parameter 7. A row stored with a NULL FictionInd reads back as false, so writing
            // that object back through Update stores false in its place.
            cmd.Parameters.AddWithValue("@" + SchoolLibraryCatalogueImportInfo.FictionInd,
                                        schoolLibraryCatalogueImport.FictionInd);
            cmd.Parameters.AddWithValue("@" + SchoolLibraryCatalogueImportInfo.FormatCode,
                                        schoolLibraryCatalogueImport.FormatCode);
            cmd.Parameters.AddWithValue("@" + SchoolLibraryCatalogueImportInfo.MediaCode,
                                        schoolLibraryCatalogueImport.MediaCode);
            cmd.Parameters.AddWithValue("@" + SchoolLibraryCatalogueImportInfo.SchemeCode,
                                        schoolLibraryCatalogueImport.SchemeCode);
            // Parameter 11, SeriesDescription, sits between SchemeCode and LevelNo, as it does in
            // allColumns.
            cmd.Parameters.AddWithValue("@" + SchoolLibraryCatalogueImportInfo.SeriesDescription,
                                        schoolLibraryCatalogueImport.SeriesDescription);
            cmd.Parameters.AddWithValue("@" + SchoolLibraryCatalogueImportInfo.LevelNo,
                                        schoolLibraryCatalogueImport.LevelNo);
            cmd.Parameters.AddWithValue("@" + SchoolLibraryCatalogueImportInfo.PublisherName,
                                        schoolLibraryCatalogueImport.PublisherName);
            // Parameter 14. PublicationYear reads back as null when the column is NULL, and that
            // null is what an Update then binds here.
            cmd.Parameters.AddWithValue("@" + SchoolLibraryCatalogueImportInfo.PublicationYear,
                                        schoolLibraryCatalogueImport.PublicationYear);
            // Parameter 15. Price is the one decimal column, read back as decimal? after the
            // DBNull check.
            cmd.Parameters.AddWithValue("@" + SchoolLibraryCatalogueImportInfo.Price,
                                        schoolLibraryCatalogueImport.Price);
            cmd.Parameters.AddWithValue("@" + SchoolLibraryCatalogueImportInfo.SourceLibrary,
                                        schoolLibraryCatalogueImport.SourceLibrary);
            cmd.Parameters.AddWithValue("@" + SchoolLibraryCatalogueImportInfo.CatStsCode,
                                        schoolLibraryCatalogueImport.CatStsCode);
            cmd.Parameters.AddWithValue("@" + SchoolLibraryCatalogueImportInfo.LibraryCode,
                                        schoolLibraryCatalogueImport.LibraryCode);
            // Parameter 19. LocnCode is the last of the four text columns that follow Price.
            cmd.Parameters.AddWithValue("@" + SchoolLibraryCatalogueImportInfo.LocnCode,
                                        schoolLibraryCatalogueImport.LocnCode);
            // Parameter 20. ReferenceInd follows the same rule as FictionInd: a NULL in the table
            // becomes false after one read and update.
            cmd.Parameters.AddWithValue("@" + SchoolLibraryCatalogueImportInfo.ReferenceInd,
                                        schoolLibraryCatalogueImport.ReferenceInd);
            // Parameter 21. YearNoMinAllowed is read back as short?, so it stays null when the
            // column is NULL.
            cmd.Parameters.AddWithValue("@" + SchoolLibraryCatalogueImportInfo.YearNoMinAllowed,
                                        schoolLibraryCatalogueImport.YearNoMinAllowed);
            // Parameter 22. Notes starts the run of four text columns that end just before
            // OkToProcess.
            cmd.Parameters.AddWithValue("@" + SchoolLibraryCatalogueImportInfo.Notes, schoolLibraryCatalogueImport.Notes);
            cmd.Parameters.AddWithValue("@" + SchoolLibraryCatalogueImportInfo.ImportMessage,
                                        schoolLibraryCatalogueImport.ImportMessage);
            cmd.Parameters.AddWithValue("@" + SchoolLibraryCatalogueImportInfo.ImportDetailedMessage,
                                        schoolLibraryCatalogueImport.ImportDetailedMessage);
            // Parameter 25. SourceLibraryBookRecord is the last text column.
            cmd.Parameters.AddWithValue("@" + SchoolLibraryCatalogueImportInfo.SourceLibraryBookRecord,
                                        schoolLibraryCatalogueImport.SourceLibraryBookRecord);
            // Parameter 26, the last data value. In an update the key is bound right after it.
            cmd.Parameters.AddWithValue("@" + SchoolLibraryCatalogueImportInfo.OkToProcess,
                                        schoolLibraryCatalogueImport.OkToProcess);
        }

        /// <summary>
        /// Binds only the key, and must be called after TransferToCommand in updates.
        /// </summary>
        private void TransferKeysToCommand(SchoolLibraryCatalogueImport schoolLibraryCatalogueImport, MyOleDbCommand cmd)
        {
            // This is the 27th parameter in an update and the only one in a delete. The same
            // "@SlciId" label is used in Get.
            cmd.Parameters.AddWithValue("@SlciId", schoolLibraryCatalogueImport.SlciId);
        }
    }
}
