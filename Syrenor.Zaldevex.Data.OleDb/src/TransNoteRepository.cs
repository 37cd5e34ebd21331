/*
 * Reads and writes notes stored in the TransNote table under a TRN_ID. GetAllForTrnId lists the
 * notes for one TRN_ID, newest first, through the shared mapper. Insert returns the new
 * TRN_NOTE_ID through @@IDENTITY on the same command, and Update and Delete address a single note
 * by TRN_NOTE_ID. Only the note type and text can change after insert.
 */
using System.Collections.Generic;
using System.Data.OleDb;
using Syrenor.Zaldevex.Data.OleDb.Base;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;
using Syrenor.Lib.Common.Extensions;
using System;

namespace Syrenor.Zaldevex.Data.OleDb
{
    public class TransNoteRepository : BaseRepository, ITransNoteRepository
    {
        public TransNoteRepository(OleDbConnection connection) 
            : base(connection)
        {
        }

        public IEnumerable<TransNote> GetAllForTrnId(long trnId)
        {
            // Sorted by TRN_DATE_CREATED descending, so the newest notes come first.
            const string selectSql = "SELECT * FROM TransNote WHERE TRN_ID = @TRN_ID ORDER BY TRN_DATE_CREATED DESC;";

            var list = new List<TransNote>();

            using (MyOleDbCommand command = CreateOleDbCommand(selectSql))
            {
                command.Parameters.AddWithValue("@TRN_ID", trnId);

                OleDbDataReader dataReader = command.ExecuteReader();
                while (dataReader.Read())
                {
                    list.Add(DataReaderMapToModel(dataReader));
                }
                dataReader.Close();
            }

            return list;
        }

        /// <summary>
        /// TRN_NA_TYPE and TRN_NOTES are cast directly and throw on NULL, while the dates and user
        /// names use as-casts and map NULL to null. LastUpdated and UpdatedBy are read here, but
        /// nothing in this class writes them.
        /// </summary>
        private TransNote DataReaderMapToModel(OleDbDataReader dataReader)
        {
            var transNote = new TransNote
            {
                TrnNoteId = Convert.ToInt64(dataReader["TRN_NOTE_ID"]),
                TrnId = Convert.ToInt64(dataReader["TRN_ID"]),
                NoteType = (string)dataReader["TRN_NA_TYPE"],
                Notes = (string)dataReader["TRN_NOTES"],
                DateCreated = dataReader["TRN_DATE_CREATED"] as DateTime?,
                CreatedBy = dataReader["TRN_CREATED_BY"] as string,
                LastUpdated = dataReader["LastUpdated"] as DateTime?,
                UpdatedBy = dataReader["UpdatedBy"] as string
            };

            return transNote;
        }

        public long Insert(TransNote transNote)
        {
            const string insertSql = 
                @"INSERT INTO TransNote (TRN_ID, TRN_NA_TYPE, TRN_NOTES, TRN_DATE_CREATED, TRN_CREATED_BY) 
                VALUES (@TRN_ID, @TRN_NA_TYPE, @TRN_NOTES, @TRN_DATE_CREATED, @TRN_CREATED_BY)";
            const string identitySql = "SELECT @@IDENTITY;";

            using (MyOleDbCommand command = CreateOleDbCommand(insertSql))
            {
                command.Parameters.AddWithValue("@TRN_ID", transNote.TrnId);
                command.Parameters.AddWithValue("@TRN_NA_TYPE", transNote.NoteType);
                command.Parameters.AddWithValue("@TRN_NOTES", transNote.Notes);
                command.Parameters.AddWithValue("@TRN_DATE_CREATED", transNote.DateCreated.GetDateTimeWithoutMilliseconds());
                command.Parameters.AddWithValue("@TRN_CREATED_BY", transNote.CreatedBy.Truncate(30));

                command.ExecuteNonQueryErrorIfNoRows();

                command.CommandText = identitySql;
                // The identity arrives as a boxed number whose type is chosen by the provider, so
                // it is parsed from its text form.
                return long.Parse(command.ExecuteScalar().ToString());
            }
        }

        /// <summary>
        /// Only the type and text change; TRN_ID and the creation columns keep the values they were
        /// inserted with.
        /// </summary>
        public void Update(TransNote transNote)
        {
            const string updateSql = "UPDATE TransNote SET TRN_NA_TYPE = @TRN_NA_TYPE, TRN_NOTES = @TRN_NOTES WHERE TRN_NOTE_ID = @TRN_NOTE_ID;";

            using (MyOleDbCommand command = CreateOleDbCommand(updateSql))
            {
                command.Parameters.AddWithValue("@TRN_NA_TYPE", transNote.NoteType);
                command.Parameters.AddWithValue("@TRN_NOTES", transNote.Notes);
                command.Parameters.AddWithValue("@TRN_NOTE_ID", transNote.TrnNoteId);
                command.ExecuteNonQueryErrorIfNoRows();
            }
        }

        /// <summary>
        /// Removes one note by key; a key with no row deletes nothing and raises no error here.
        /// </summary>
        public void Delete(long trnNoteId)
        {
            const string deleteSql = "DELETE FROM TransNote WHERE TRN_NOTE_ID = @TRN_NOTE_ID;";

            using (MyOleDbCommand command = CreateOleDbCommand(deleteSql))
            {
                command.Parameters.AddWithValue("@TRN_NOTE_ID", trnNoteId);
                command.ExecuteNonQuery();
            }
        }
    }
}
