// A stand-in for System.Data.OleDb.OleDbConnectionStringBuilder (see OleDbConnection.cs): the
// keywords the code sets, kept as a connection string.
using System.Data.Common;

namespace System.Data.OleDb
{
    /// <summary>
    /// Only three keywords get properties; the public builder also has FileName and OleDbServices.
    /// </summary>
    public sealed class OleDbConnectionStringBuilder : DbConnectionStringBuilder
    {
        public string Provider
        {
            get { return Get("Provider") ?? string.Empty; }
            set { this["Provider"] = value; }
        }

        public string DataSource
        {
            get { return Get("Data Source") ?? string.Empty; }
            set { this["Data Source"] = value; }
        }

        public bool PersistSecurityInfo
        {
            get { return Convert.ToBoolean(Get("Persist Security Info") ?? "false"); }
            set { this["Persist Security Info"] = value; }
        }

        internal string Get(string keyword)
        {
            object value;
            return TryGetValue(keyword, out value) ? Convert.ToString(value) : null;
        }
    }
}
