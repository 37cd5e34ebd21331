/*
 * Wraps IDbCommand.ExecuteNonQuery in two logging variants that differ only in whether a failure
 * is swallowed or passed on.
 */
using System;
using System.Data;
using Syrenor.Zaldevex.Common.Helpers;

namespace Syrenor.Zaldevex.Data.OleDb.ExtensionMethods
{
    public static class DbCommandExtensionMethods
    {
        /// <summary>
        /// Any exception is logged as a warning and dropped, so the caller cannot tell that nothing
        /// ran.
        /// </summary>
        public static void ExecuteNonQueryNoError(this IDbCommand cmd)
        {
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                LoggingHelper.LogWarning(ex, "Could not execute non-query for cmd: " + cmd.CommandText);
            }
        }

        public static void ExecuteNonQueryWithError(this IDbCommand cmd)
        {
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                LoggingHelper.LogFatal(ex, "Could not execute non-query for cmd: " + cmd.CommandText);
                // A bare throw keeps the original stack trace.
                throw;
            }
        }
    }
}
