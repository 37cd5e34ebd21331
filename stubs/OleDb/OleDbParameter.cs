// A stand-in for System.Data.OleDb.OleDbParameter (see OleDbConnection.cs). As with the Access
// provider, the OleDbType follows the value (a DateTime gives DBTimeStamp) or the DbType unless it
// is set.
using System.Data.Common;

namespace System.Data.OleDb
{
    public sealed class OleDbParameter : DbParameter
    {
        private DbType? _dbType;
        private OleDbType? _oleDbType;

        public OleDbParameter()
        {
        }

        public OleDbParameter(string parameterName, object value)
        {
            ParameterName = parameterName;
            Value = value;
        }

        public OleDbParameter(string parameterName, OleDbType oleDbType)
        {
            ParameterName = parameterName;
            OleDbType = oleDbType;
        }

        public OleDbType OleDbType
        {
            get
            {
                if (_oleDbType.HasValue)
                {
                    return _oleDbType.Value;
                }
                // With no OleDbType set, this stub infers only DBTimeStamp from a DateTime and
                // BigInt from an Int64, whether the DbType was set or comes from the value, and
                // gives Empty for every other type, such as a string; System.Data.OleDb infers a
                // type for each, VarWChar for a string.
                switch (DbType)
                {
                    case DbType.DateTime:
                        return OleDbType.DBTimeStamp;
                    case DbType.Int64:
                        return OleDbType.BigInt;
                    default:
                        return OleDbType.Empty;
                }
            }
            set { _oleDbType = value; }
        }

        public override DbType DbType
        {
            get
            {
                if (_dbType.HasValue)
                {
                    return _dbType.Value;
                }
                if (_oleDbType.HasValue && _oleDbType != OleDbType.Empty)
                {
                    return _oleDbType == OleDbType.BigInt ? DbType.Int64 : DbType.DateTime;
                }
                switch (Convert.GetTypeCode(Value))
                {
                    case TypeCode.Boolean: return DbType.Boolean;
                    case TypeCode.Byte: return DbType.Byte;
                    case TypeCode.Int16: return DbType.Int16;
                    case TypeCode.Int32: return DbType.Int32;
                    case TypeCode.Int64: return DbType.Int64;
                    case TypeCode.Single: return DbType.Single;
                    case TypeCode.Double: return DbType.Double;
                    case TypeCode.Decimal: return DbType.Decimal;
                    case TypeCode.DateTime: return DbType.DateTime;
                    case TypeCode.String: return DbType.String;
                    default: return DbType.Object;
                }
            }
            set
            {
                _dbType = value;
                _oleDbType = null;
            }
        }

        private ParameterDirection _direction = ParameterDirection.Input;

        /// <summary>
        /// As with the Access provider, a value that names no direction is refused.
        /// </summary>
        public override ParameterDirection Direction
        {
            get { return _direction; }
            set
            {
                if (!Enum.IsDefined(typeof(ParameterDirection), value))
                {
                    throw new ArgumentOutOfRangeException(nameof(value), "Invalid ParameterDirection value " + (int)value + ".");
                }
                _direction = value;
            }
        }

        public override bool IsNullable { get; set; }

        public override string ParameterName { get; set; }

        public override int Size { get; set; }

        public override byte Precision { get; set; }

        public override byte Scale { get; set; }

        public override string SourceColumn { get; set; }

        public override bool SourceColumnNullMapping { get; set; }

        public override DataRowVersion SourceVersion { get; set; } = DataRowVersion.Current;

        public override object Value { get; set; }

        public override void ResetDbType()
        {
            _dbType = null;
            _oleDbType = null;
        }
    }
}
