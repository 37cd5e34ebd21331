/*
 * A plain, settable implementation of IDbDataParameter that carries a parameter name and value,
 * along with the other ADO.NET parameter properties, into repository queries such as the user
 * extra lookup. Every property is a direct get or set over a private field, with no validation or
 * conversion.
 */
using System.Data;
using System.Diagnostics;

namespace Syrenor.Zaldevex.Interfaces.Data
{
    public class DbParameter : IDbDataParameter
    {
        /// <summary>
        /// Leaves every property at its type's default value.
        /// </summary>
        public DbParameter()
        {
        }

        /// <summary>
        /// Sets only the name and the value; DbType, Direction, Size and the rest keep their
        /// defaults.
        /// </summary>
        public DbParameter(string parameterName, object value)
        {
            ParameterName = parameterName;
            Value = value;
        }

        /// <summary>
        /// Backing fields are marked DebuggerBrowsable Never, so the debugger shows each value
        /// once, through its property, rather than twice.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Data.DbType _dbType;
        public System.Data.DbType DbType { get => _dbType; set => _dbType = value; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Data.ParameterDirection _direction;
        public System.Data.ParameterDirection Direction
        {
            get => _direction;
            set => _direction = value;
        }

        /// <summary>
        /// This field is readonly and neither constructor assigns it, so IsNullable always reads
        /// false.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly bool _isNullable;
        public bool IsNullable => _isNullable;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _parameterName;
        public string ParameterName
        {
            get => _parameterName;
            set => _parameterName = value;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _sourceColumn;
        public string SourceColumn
        {
            get => _sourceColumn;
            set => _sourceColumn = value;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DataRowVersion _sourceVersion;
        public DataRowVersion SourceVersion
        {
            get => _sourceVersion;
            set => _sourceVersion = value;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private object _value;
        /// <summary>
        /// Value is untyped; whatever object is set is returned unchanged.
        /// </summary>
        public object Value
        {
            get => _value;
            set => _value = value;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte _precision;
        public byte Precision
        {
            get => _precision;
            set => _precision = value;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte _scale;
        public byte Scale
        {
            get => _scale;
            set => _scale = value;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _size;
        public int Size
        {
            get => _size;
            set => _size = value;
        }
    }
}
