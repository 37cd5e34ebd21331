/*
 * Declares a credential check and a role lookup for a user, both scoped by client code as well as
 * username.
 */
using System.Diagnostics.CodeAnalysis;
using Syrenor.Zaldevex.Model;
 

namespace Syrenor.Zaldevex.Interfaces.Data
{
    public interface IAuthenticationRepository : IRepository
    {
        bool IsValidUser(string clientCode, string username, string password);
        string[] GetRoles(string clientCode, string username);
    }
}
