using System.Collections.Generic;
using System.Linq;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Lib.Common.Extensions;
using System.Data;
using System.Data.OleDb;
using System;
using Syrenor.Zaldevex.Common.Config;

namespace Syrenor.Zaldevex.Data.OleDb.Base
{
    /// <summary>
    /// Base class for readable repositories.
    /// </summary>
    /// <typeparam name="T">Class that the repository gets</typeparam>
    public abstract class BaseReadableRepository<T> : BaseRepository, IBaseReadableRepository<T>
    {
        /// <summary>
        /// Gets the SQL that selects all records for this repository.
        /// </summary>
        /// <value>
        /// The select SQL.
        /// </value>
        public abstract string SelectSql { get; }

        /// <summary>
        /// Gets the grouping SQL.
        /// </summary>
        /// <value>
        /// The grouping SQL.
        /// </value>
        public abstract string GroupBySql { get; }

        /// <summary>
        /// Gets the order by SQL.
        /// </summary>
        /// <value>
        /// The order by SQL.
        /// </value>
        public abstract string OrderBySql { get; }

        /// <summary>
        /// Transfers from reader to a T.
        /// </summary>
        /// <param name="rdr">The recordset.</param>
        /// <returns></returns>
        protected abstract T TransferFromReader(IDataReader rdr);

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseReadableRepository{T}"/> class.
        /// </summary>
        /// <param name="connection">The connection.</param>
        protected BaseReadableRepository(OleDbConnection connection) : base(connection)
        {
        }

        /// <summary>
        /// Returns true if the database uses the Microsoft Access database system.
        /// </summary>
        /// <returns>True if Access.</returns>
        public bool IsDatabaseTypeMsAccess()
        {
            bool isAccess = SchoolLibraryConfig.Instance.IsDatabaseTypeMsAccess();
            return isAccess;
        }

        /// <summary>
        /// Returns true if the database uses the Microsoft SQL Server database system.
        /// </summary>
        /// <returns>True if SQL Server.</returns>
        public bool IsDatabaseTypeSqlServer()
        {
            bool isDataSql = SchoolLibraryConfig.Instance.IsDatabaseTypeSqlServer();
            return isDataSql;
        }

        /// <summary>
        /// Returns all.
        /// </summary>
        /// <param name="whereSql">The additional where clause.</param>
        /// <param name="parameters">To use as you would</param>
        public virtual IEnumerable<T> GetAll(string whereSql = "", params IDbDataParameter[] parameters)
        {
            IEnumerable<T> all = GetAll(SelectSql, whereSql, String.Empty, parameters);
            return all;
        }

        /// <summary>
        /// Returns all grouped using Group By and Having clauses.
        /// </summary>
        /// <param name="whereSql">The additional where clause.</param>
        /// <param name="havingSql">The additional having clause.</param>
        /// <param name="parameters">To use as you would</param>
        public virtual IEnumerable<T> GetAllAndGroupBy(string whereSql = "", string havingSql = "", params IDbDataParameter[] parameters)
        {
            IEnumerable<T> all = GetAll(SelectSql, whereSql, havingSql, parameters);
            return all;
        }

        /// <summary>
        /// Returns all objects of type T using the specified SQL select clause.
        /// </summary>
        /// <param name="selectSql">The database table.</param>
        /// <param name="whereSql">The where clause (eg WHERE Code = @code).</param>
        /// <param name="havingSql">The having clause.</param>
        /// <param name="parameters">The database parameters to match the @params in the where clause.</param>
        /// <returns>
        /// A list of objects of type T
        /// </returns>
        protected IEnumerable<T> GetAll(string selectSql, string whereSql = "", string havingSql = "", params IDbDataParameter[] parameters)
        {
            List<T> list = new List<T>();

            if (!string.IsNullOrEmpty(whereSql) && !whereSql.StartsWith("WHERE ", StringComparison.InvariantCultureIgnoreCase)) whereSql = " WHERE " + whereSql;
            string groupBy = GroupBySql.Trim();
            if (!string.IsNullOrEmpty(groupBy) && !groupBy.StartsWith("Group By ", StringComparison.InvariantCultureIgnoreCase)) groupBy = "Group By " + groupBy;
            string orderBy = OrderBySql.Trim();
            if (!string.IsNullOrEmpty(orderBy) && !orderBy.StartsWith("Order By ", StringComparison.InvariantCultureIgnoreCase)) orderBy = "Order By " + orderBy;
            if (!string.IsNullOrEmpty(havingSql) && !havingSql.StartsWith("Having ", StringComparison.InvariantCultureIgnoreCase)) havingSql = "Having " + havingSql;
            string sql = selectSql + " " + whereSql + " " + groupBy + " " + havingSql + " " + orderBy;

            using (MyOleDbCommand cmd = CreateOleDbCommand(sql))
            {
                if (parameters.Any())
                {
                    MakeParameters(parameters, cmd);
                }
                OleDbDataReader rdr = cmd.ExecuteReader();
                while (rdr.Read())
                {
                    list.Add(TransferFromReader(rdr));
                }
                rdr.Close();
            }
            return list;
        }

        /// <summary>
        /// Retrieves an object.
        /// </summary>
        /// <param name="whereSql">The where clause (eg WHERE Code = @code).</param>
        /// <param name="parameters">The database parameters to match the @params in the where clause.</param>
        /// <returns>
        /// An object of type T or null
        /// </returns>
        public virtual T Get(string whereSql, params IDbDataParameter[] parameters)
        {
            MyOleDbCommand cmd;
            OleDbDataReader rdr;
            T retData = default(T);

            if (!whereSql.StartsWith("WHERE ", StringComparison.InvariantCultureIgnoreCase) && !string.IsNullOrEmpty(whereSql)) whereSql = " WHERE " + whereSql;
            string sql = SelectSql + " " + whereSql;

            cmd = CreateOleDbCommand(sql);
            try
            {
                MakeParameters(parameters, cmd);
                rdr = cmd.ExecuteReader();
                if (rdr.Read())
                {
                    retData = TransferFromReader(rdr);
                }
                rdr.Close();
            }
            finally
            {
                cmd.Dispose();
            }
            return retData;
        }

        /// <summary>
        /// Determines whether an object matching the where clause exists.
        /// </summary>
        /// <param name="whereSql">The where clause (eg WHERE Code = @code).</param>
        /// <param name="parameters">The database parameters to match the @params in the where clause.</param>
        /// <returns>True if a matching object exists.</returns>
        public bool Exists(string whereSql, params IDbDataParameter[] parameters)
        {
            bool exists = Get(whereSql, parameters) != null;
            return exists;
        }

        /// <summary>
        /// Makes the parameters.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <param name="cmd">The command.</param>
        private static void MakeParameters(IEnumerable<IDbDataParameter> parameters, MyOleDbCommand cmd)
        {
            foreach (IDbDataParameter parameter in parameters)
            {
                cmd.Parameters.AddWithValue(parameter.ParameterName, parameter.Value);
                cmd.Parameters[parameter.ParameterName].DbType = parameter.DbType;
                cmd.Parameters[parameter.ParameterName].Size = parameter.Size;
                if (parameter.Direction != 0)
                {
                    cmd.Parameters[parameter.ParameterName].Direction = parameter.Direction;
                }
                cmd.Parameters[parameter.ParameterName].IsNullable = parameter.IsNullable;
                cmd.Parameters[parameter.ParameterName].Precision = parameter.Precision;
                cmd.Parameters[parameter.ParameterName].Scale = parameter.Scale;
                cmd.Parameters[parameter.ParameterName].SourceColumn = parameter.SourceColumn;
                if (parameter.SourceVersion != 0)
                {
                    cmd.Parameters[parameter.ParameterName].SourceVersion = parameter.SourceVersion;
                }
            }
        }
    }
}
