/*
 * Runs SQL Server security system procedures to add or remove server logins, database users and
 * role memberships for a given name. Each method opens its own connection from
 * Database.ConnectionString, runs one stored procedure with named parameters, and lets any error
 * reach the caller. Nothing is shared between calls, so the caller sets the order: create the
 * login before its database user, and the user before its role membership.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;


namespace Syrenor.Lib.Common
{
	public class JSDSQLServer
	{

		/// <summary>
		/// Creates the login with a fixed initial password rather than one supplied by the caller.
		/// </summary>
		public static void CreateSQLLogin(string psUser)
		{
			using (var loConn = new SqlConnection(Database.ConnectionString))
			{
				try
				{
					loConn.Open();
					var loCmd = new SqlCommand("sp_addlogin", loConn);
					loCmd.CommandType = CommandType.StoredProcedure;
					var argloSQLPara = loCmd.Parameters;
					argloSQLPara.AddWithValue("@loginame", psUser);
					argloSQLPara.AddWithValue("@passwd", "temp");

					loCmd.ExecuteNonQuery();
				}
				catch (Exception ex)
				{
					// A bare throw rethrows the same exception with its stack trace intact; the
					// catch adds no handling of its own.
					throw;
				}
				finally
				{
					loConn.Close();
				}
			}
		}

		public static void DropSQLLogin(string psUser)
		{
			using (var loConn = new SqlConnection(Database.ConnectionString))
			{
				try
				{
					loConn.Open();
					var loCmd = new SqlCommand("sp_droplogin", loConn);
					loCmd.CommandType = CommandType.StoredProcedure;
					var argloSQLPara = loCmd.Parameters;
					argloSQLPara.AddWithValue("@loginame", psUser);

					loCmd.ExecuteNonQuery();

				}
				catch (Exception ex)
				{
					throw;
				}
				finally
				{
					loConn.Close();
				}
			}
		}

		/// <summary>
		/// sp_adduser maps an existing login of that name into the connection's current database,
		/// so CreateSQLLogin must run first.
		/// </summary>
		public static void CreateSQLUser(string psUser)
		{
			using (var loConn = new SqlConnection(Database.ConnectionString))
			{
				try
				{
					loConn.Open();
					var loCmd = new SqlCommand("sp_adduser", loConn);
					loCmd.CommandType = CommandType.StoredProcedure;
					var argloSQLPara = loCmd.Parameters;
					argloSQLPara.AddWithValue("@loginame", psUser);

					loCmd.ExecuteNonQuery();

				}
				catch (Exception ex)
				{
					throw;
				}
				finally
				{
					loConn.Close();
				}
			}
		}

		/// <summary>
		/// sp_dropuser takes the database user name under a different parameter name from the one
		/// sp_adduser uses.
		/// </summary>
		public static void DropSQLUser(string psUser)
		{
			using (var loConn = new SqlConnection(Database.ConnectionString))
			{
				try
				{
					loConn.Open();
					var loCmd = new SqlCommand("sp_dropuser", loConn);
					loCmd.CommandType = CommandType.StoredProcedure;
					var argloSQLPara = loCmd.Parameters;
					argloSQLPara.AddWithValue("@name_in_db", psUser);

					loCmd.ExecuteNonQuery();
				}
				catch (Exception ex)
				{
					throw;
				}
				finally
				{
					loConn.Close();
				}
			}
		}

		/// <summary>
		/// Adds the user to a database role; both the user and the role must already exist in the
		/// current database.
		/// </summary>
		public static void CreateSQLUserRole(string psUser, string psRole)
		{
			using (var loConn = new SqlConnection(Database.ConnectionString))
			{
				try
				{
					loConn.Open();
					var loCmd = new SqlCommand("sp_addrolemember", loConn);
					loCmd.CommandType = CommandType.StoredProcedure;
					var argloSQLPara = loCmd.Parameters;
					argloSQLPara.AddWithValue("@rolename", psRole);
					argloSQLPara.AddWithValue("@membername", psUser);

					loCmd.ExecuteNonQuery();

				}
				catch (Exception ex)
				{
					throw;
				}
				finally
				{
					loConn.Close();
				}
			}
		}

		public static void DropSQLUserRole(string psUser, string psRole)
		{
			using (var loConn = new SqlConnection(Database.ConnectionString))
			{
				try
				{
					loConn.Open();
					var loCmd = new SqlCommand("sp_droprolemember", loConn);
					loCmd.CommandType = CommandType.StoredProcedure;
					var argloSQLPara = loCmd.Parameters;
					argloSQLPara.AddWithValue("@rolename", psRole);
					argloSQLPara.AddWithValue("@membername", psUser);

					loCmd.ExecuteNonQuery();

				}
				catch (Exception ex)
				{
					throw;
				}
				finally
				{
					loConn.Close();
				}
			}
		}

	}
}
