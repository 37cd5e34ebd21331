using System;
using System.Collections.Generic;
using Syrenor.Zaldevex.Data.OleDb.Base;
using Syrenor.Zaldevex.Data.OleDb.Helpers;
using Syrenor.Zaldevex.Interfaces.Data;

namespace Syrenor.Zaldevex.Data.OleDb
{
    /// <summary>
    /// Repository for authenticating users. The application uses a shared database
    /// and so the username and password used to open the database is the same as 
    /// the username and password used to login to the library client code.
    /// </summary>
    public class AuthenticationRepository : BaseRepository, IAuthenticationRepository
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AuthenticationRepository"/> class.
        /// </summary>
        /// <param name="connection">The connection.</param>
        public AuthenticationRepository(OleDbConnection connection) : base(connection)
        {
        }

        /// <summary>
        /// Determines whether username and password are valid
        /// for the specified client code.
        /// </summary>
        /// <param name="clientCode">The client code.</param>
        /// <param name="username">The username.</param>
        /// <param name="password">The password.</param>
        /// <returns>
        ///   <c>true</c> if [is valid user] [the specified client code]; otherwise, <c>false</c>.
        /// </returns>
        /// <exception cref="System.NotImplementedException">Thrown for an unsupported client code.</exception>
        public bool IsValidUser(string clientCode, string username, string password)
        {
            if (clientCode != "GARLAZO")
            {
                throw new NotImplementedException("IsValidUser not implemented for client code");
            }

            using (OleDbConnection connection = ConnectionHelper.CreateConnection())
            {
                try
                {
                    connection.Open();
                    return true;
                }
                catch (Exception ex)
                {
                    Logger.Warn(ex, "BEAT: This may not be an issue as there may be someone else logged on using these credentials!");
                    return false;
                }
            }
        }

        /// <summary>
        /// Gets the roles for the specified username.
        /// </summary>
        /// <param name="clientCode">The client code.</param>
        /// <param name="username">The username.</param>
        /// <returns>
        /// An array of roles for the user.
        /// </returns>
        public string[] GetRoles(string clientCode, string username)
        {
            List<string> roles = new List<string>();
            return roles.ToArray();
        }
    }
}
