/*
 * Generic read-only repository contract: implementers expose select, group-by and order-by SQL
 * fragments, and callers pass optional where and having text with parameters to fetch lists, one
 * item or an existence check.
 */
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;

namespace Syrenor.Zaldevex.Interfaces.Data
{
    public interface IBaseReadableRepository<T>
    {
        string SelectSql { get; }
        string GroupBySql { get; }
        string OrderBySql { get; }
        IEnumerable<T> GetAll(string whereSql = "", params IDbDataParameter[] parameters);
        IEnumerable<T> GetAllAndGroupBy(string whereSql = "", string havingSql = "", params IDbDataParameter[] parameters);
        T Get(string whereSql, params IDbDataParameter[] parameters);
        bool Exists(string whereSql, params IDbDataParameter[] parameters);
    }
}
