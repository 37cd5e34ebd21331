/*
 * Reads and writes per-user extra fields, an email address and a default ClsCode, in the UserExtra
 * table over OleDb. Reading goes through the base readable repository, which takes the SELECT text
 * from SelectSql and maps each row through TransferFromReader. Insert, Update and Delete build
 * their own parameterized commands and run them through ExecuteNonQueryErrorIfNoRows.
 */
using Syrenor.Zaldevex.Data.OleDb.Base;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;

using System;
using System.Data;
using System.Data.OleDb;

namespace Syrenor.Zaldevex.Data.OleDb;

public class UserExtraRepository(OleDbConnection connection) :
        BaseReadableRepository<UserExtra>(connection), IUserExtraRepository
{
    public override string SelectSql => "SELECT * FROM UserExtra";
    public override string GroupBySql =>string.Empty;
    public override string OrderBySql => string.Empty;

    /// <summary>
    /// username is cast directly and throws on NULL. The other two columns use "as string", so a
    /// NULL there becomes null.
    /// </summary>
    override protected UserExtra TransferFromReader(IDataReader rdr)
    {
        var userExtra = new UserExtra
        {
            Username = (string)rdr["username"],
            EmailAddress = rdr["EmailAddress"] as string,
            ClsCodeDefault = rdr["ClsCodeDefault"] as string
        };

        return userExtra;
    }

    public void Insert(UserExtra userExtra)
    {
        string sql = "INSERT INTO UserExtra" +
                    " (username, EmailAddress, ClsCodeDefault)" +
                    " VALUES (@Username, @EmailAddress, @ClsCodeDefault)";

        using (MyOleDbCommand cmd = this.CreateOleDbCommand(sql))
        {
            cmd.Parameters.AddWithValue("@Username", userExtra.Username);
            // Null and empty strings are both stored as DBNull, so an empty email reads back as
            // null.
            cmd.Parameters.AddWithValue("@EmailAddress",
                !string.IsNullOrEmpty(userExtra.EmailAddress)
                        ? userExtra.EmailAddress : DBNull.Value);
            cmd.Parameters.AddWithValue("@ClsCodeDefault",
                !string.IsNullOrEmpty(userExtra.ClsCodeDefault) 
                        ? userExtra.ClsCodeDefault : DBNull.Value);

            cmd.ExecuteNonQueryErrorIfNoRows();
        }
    }

    public void Update(UserExtra userExtra)
    {
        string sql = "UPDATE  UserExtra" +
                    " SET EmailAddress = @EmailAddress," +
                    " ClsCodeDefault = @ClsCodeDefault" +
                    " WHERE username = @Username";

        using (MyOleDbCommand cmd = this.CreateOleDbCommand(sql))
        {
            // OleDb binds parameters by position, not by name, so they are added in the order the
            // @ markers appear in the SQL. @Username goes last to match the WHERE clause.
            cmd.Parameters.AddWithValue("@EmailAddress", 
                !string.IsNullOrEmpty(userExtra.EmailAddress) 
                        ? userExtra.EmailAddress : DBNull.Value);
            cmd.Parameters.AddWithValue("@ClsCodeDefault", 
                !string.IsNullOrEmpty(userExtra.ClsCodeDefault) 
                        ? userExtra.ClsCodeDefault : DBNull.Value);

            cmd.Parameters.AddWithValue("@Username", userExtra.Username);

            cmd.ExecuteNonQueryErrorIfNoRows();
        }

    }

    public void Delete(string  username)
    {
        string sql = "DELETE FROM UserExtra WHERE Username = @Username";

        using (MyOleDbCommand cmd = this.CreateOleDbCommand(sql))
        {
            cmd.Parameters.AddWithValue("@Username", username);

            cmd.ExecuteNonQueryErrorIfNoRows() ;
        }
    }
}
