// A stand-in for System.Data.OleDb.OleDbDataReader (see OleDbConnection.cs): the rows of a SQLite
// query, each value in the type the Access provider gives for its column (AccessSql.ToAccess).
using System.Collections;
using System.Data.Common;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    /// <summary>
    /// Wraps a SQLite reader and converts each value by its column's declared type; GetSchemaTable
    /// is not overridden, so the base class throws NotSupportedException where the public reader
    /// returns column metadata.
    /// </summary>
    public sealed class OleDbDataReader : DbDataReader
    {
        private readonly SqliteCommand _command;
        private readonly SqliteDataReader _reader;

        internal OleDbDataReader(SqliteCommand command)
        {
            _command = command;
            _reader = command.ExecuteReader();
        }

        public override object this[int ordinal] => GetValue(ordinal);

        public override object this[string name] => GetValue(GetOrdinal(name));

        public override int Depth => 0;

        public override int FieldCount => _reader.FieldCount;

        public override bool HasRows => _reader.HasRows;

        public override bool IsClosed => _reader.IsClosed;

        public override int RecordsAffected => _reader.RecordsAffected;

        public override bool Read() => _reader.Read();

        public override bool NextResult() => _reader.NextResult();

        public override void Close()
        {
            _reader.Close();
            _command.Dispose();
        }

        /// <summary>
        /// SQLite tells apart two columns of one name from a parenthesized join by a ":n" suffix,
        /// which Access does not add.
        /// </summary>
        public override string GetName(int ordinal) => Regex.Replace(_reader.GetName(ordinal), @":\d+$", string.Empty);

        /// <summary>
        /// Names match without case; of two columns with one name the first is found.
        /// </summary>
        public override int GetOrdinal(string name)
        {
            // Only a case-blind pass is made; the public reader tries an exact-case match first,
            // so for two names differing only in case it can pick another column.
            for (int i = 0; i < FieldCount; i++)
            {
                if (string.Equals(GetName(i), name, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            throw new IndexOutOfRangeException(name);
        }

        public override string GetDataTypeName(int ordinal) => _reader.GetDataTypeName(ordinal);

        public override Type GetFieldType(int ordinal) => AccessSql.AccessType(GetDataTypeName(ordinal)) ?? _reader.GetFieldType(ordinal);

        public override object GetValue(int ordinal) => AccessSql.ToAccess(_reader.GetValue(ordinal), GetDataTypeName(ordinal));

        public override int GetValues(object[] values)
        {
            int count = Math.Min(values.Length, FieldCount);
            for (int i = 0; i < count; i++)
            {
                values[i] = GetValue(i);
            }
            return count;
        }

        public override bool IsDBNull(int ordinal) => _reader.IsDBNull(ordinal);

        public override bool GetBoolean(int ordinal) => (bool)GetValue(ordinal);

        public override byte GetByte(int ordinal) => Convert.ToByte(GetValue(ordinal));

        public override char GetChar(int ordinal) => Convert.ToChar(GetValue(ordinal));

        public override DateTime GetDateTime(int ordinal) => (DateTime)GetValue(ordinal);

        public override decimal GetDecimal(int ordinal) => Convert.ToDecimal(GetValue(ordinal));

        public override double GetDouble(int ordinal) => Convert.ToDouble(GetValue(ordinal));

        public override float GetFloat(int ordinal) => Convert.ToSingle(GetValue(ordinal));

        public override Guid GetGuid(int ordinal) => _reader.GetGuid(ordinal);

        public override short GetInt16(int ordinal) => Convert.ToInt16(GetValue(ordinal));

        public override int GetInt32(int ordinal) => Convert.ToInt32(GetValue(ordinal));

        public override long GetInt64(int ordinal) => Convert.ToInt64(GetValue(ordinal));

        public override string GetString(int ordinal) => (string)GetValue(ordinal);

        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) =>
            _reader.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);

        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) =>
            _reader.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);

        public override IEnumerator GetEnumerator() => new DbEnumerator(this);
    }
}
