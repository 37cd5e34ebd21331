// Part of the OleDb stand-in (see OleDbConnection.cs): what the Access provider and database do
// for this code's SQL that SQLite does otherwise. Access SQL becomes SQLite SQL, values go in as
// SQLite stores them and come back in the Access provider's types, and DateAdd and UCase exist.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    internal static class AccessSql
    {
        /// <summary>
        /// Date/Time values are stored as text in this form, which sorts and compares as dates.
        /// </summary>
        private const string DateFormat = "yyyy-MM-dd HH:mm:ss";

        private static readonly Regex DeleteStar = new Regex(@"\bDELETE\s+\*\s*FROM\b", RegexOptions.IgnoreCase);

        /// <summary>
        /// The schema's column types (Schema.sql) and the Access types they stand for.
        /// </summary>
        private static readonly Dictionary<string, Type> Types = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase)
        {
            { "INTEGER", typeof(int) },
            { "SMALLINT", typeof(short) },
            { "BIT", typeof(bool) },
            { "DATETIME", typeof(DateTime) },
            { "CURRENCY", typeof(decimal) },
            { "DOUBLE", typeof(double) },
            { "TEXT", typeof(string) }
        };

        /// <summary>
        /// Returns the SQLite form of Access SQL, and in order the index of the parameter each of its
        /// placeholders takes: ?, @name and :name are placeholders, and a name seen before takes the
        /// parameter it took then. @@IDENTITY, #date#, "Delete * From" and + next to a text literal
        /// take SQLite's forms; text in quotes or brackets is left as it is.
        /// </summary>
        internal static string Translate(string sql, List<int> order)
        {
            sql = DeleteStar.Replace(sql, "DELETE FROM");
            var names = new List<string>();
            var text = new StringBuilder();
            for (int i = 0; i < sql.Length; i++)
            {
                char c = sql[i];
                int end;
                DateTime date;
                if (c == '\'' || c == '"' || c == '[')
                {
                    end = sql.IndexOf(c == '[' ? ']' : c, i + 1);
                    end = end < 0 ? sql.Length - 1 : end;
                    text.Append(sql, i, end - i + 1);
                    i = end;
                }
                else if (c == '#' && (end = sql.IndexOf('#', i + 1)) > 0
                    && DateTime.TryParse(sql.Substring(i + 1, end - i - 1), CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                {
                    text.Append('\'').Append(date.ToString(DateFormat, CultureInfo.InvariantCulture)).Append('\'');
                    i = end;
                }
                else if (string.Compare(sql, i, "@@IDENTITY", 0, 10, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    text.Append("last_insert_rowid()");
                    i += 9;
                }
                else if (c == '?' || ((c == '@' || c == ':') && i + 1 < sql.Length && (char.IsLetter(sql[i + 1]) || sql[i + 1] == '_')))
                {
                    int start = i + 1;
                    while (c != '?' && i + 1 < sql.Length && (char.IsLetterOrDigit(sql[i + 1]) || sql[i + 1] == '_'))
                    {
                        i++;
                    }
                    string name = sql.Substring(start, i + 1 - start);
                    int index = c == '?' ? -1 : names.FindIndex(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase));
                    if (index < 0)
                    {
                        index = names.Count;
                        names.Add(name);
                    }
                    order.Add(index);
                    text.Append('?');
                }
                else if (c == '+' && (LastNonSpace(text) == '\'' || NextNonSpace(sql, i + 1) == '\''))
                {
                    text.Append("||");
                }
                else
                {
                    text.Append(c);
                }
            }
            return text.ToString();
        }

        /// <summary>
        /// A parameter's value as SQLite stores it: dates as text to the second, Yes/No as 1 or 0.
        /// </summary>
        internal static object ToSqlite(object value)
        {
            if (value == null)
            {
                return DBNull.Value;
            }
            if (value is DateTime)
            {
                return ((DateTime)value).ToString(DateFormat, CultureInfo.InvariantCulture);
            }
            if (value is bool)
            {
                return (bool)value ? 1L : 0L;
            }
            if (value is decimal)
            {
                return (double)(decimal)value;
            }
            return value;
        }

        internal static Type AccessType(string declaredType)
        {
            Type type;
            return declaredType != null && Types.TryGetValue(declaredType, out type) ? type : null;
        }

        /// <summary>
        /// A value read from SQLite in the Access provider's type for its column's declared type. A
        /// computed column has none: its whole numbers (COUNT, SUM) come back as Int32 and its text in
        /// the stored date form (MIN, MAX of a date) as DateTime, as Access gives them.
        /// </summary>
        internal static object ToAccess(object value, string declaredType)
        {
            if (value is DBNull)
            {
                return value;
            }
            Type type = AccessType(declaredType);
            DateTime date;
            if (type == null && value is long && (long)value >= int.MinValue && (long)value <= int.MaxValue)
            {
                return (int)(long)value;
            }
            if ((type == null || type == typeof(DateTime)) && value is string
                && DateTime.TryParseExact((string)value, DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
            {
                return date;
            }
            return type == null ? value : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        private static char LastNonSpace(StringBuilder text)
        {
            int i = text.Length - 1;
            while (i >= 0 && char.IsWhiteSpace(text[i]))
            {
                i--;
            }
            return i >= 0 ? text[i] : '\0';
        }

        private static char NextNonSpace(string sql, int i)
        {
            while (i < sql.Length && char.IsWhiteSpace(sql[i]))
            {
                i++;
            }
            return i < sql.Length ? sql[i] : '\0';
        }

        /// <summary>
        /// Access's DateAdd(interval, number, date); a Null date gives Null.
        /// </summary>
        [SqliteFunction(Name = "DateAdd", Arguments = 3, FuncType = FunctionType.Scalar)]
        internal sealed class DateAddFunction : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                if (args[2] == null || args[2] is DBNull)
                {
                    return DBNull.Value;
                }
                var date = (DateTime)ToAccess(args[2], "DATETIME");
                int number = Convert.ToInt32(args[1]);
                switch (Convert.ToString(args[0]).ToLowerInvariant())
                {
                    case "yyyy": date = date.AddYears(number); break;
                    case "q": date = date.AddMonths(3 * number); break;
                    case "m": date = date.AddMonths(number); break;
                    case "y":
                    case "d":
                    case "w": date = date.AddDays(number); break;
                    case "ww": date = date.AddDays(7 * number); break;
                    case "h": date = date.AddHours(number); break;
                    case "n": date = date.AddMinutes(number); break;
                    case "s": date = date.AddSeconds(number); break;
                    default: throw new ArgumentException("Invalid procedure call or argument.");
                }
                return date.ToString(DateFormat, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Access's UCase(text); Null gives Null.
        /// </summary>
        [SqliteFunction(Name = "UCase", Arguments = 1, FuncType = FunctionType.Scalar)]
        internal sealed class UCaseFunction : SqliteFunction
        {
            public override object Invoke(object[] args) => args[0] is string ? ((string)args[0]).ToUpperInvariant() : args[0];
        }
    }
}
