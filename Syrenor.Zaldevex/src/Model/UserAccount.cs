/*
 * Holds an account's name, role name and password, and Assign copies all three values from another
 * account onto this one.
 */
using System;
using System.Diagnostics.CodeAnalysis;
namespace Syrenor.Zaldevex.Model
{
    [ExcludeFromCodeCoverage]
    public class UserAccount
    { 
        public String Name { get; set; }
        public String RoleName { get; set; } 
        public String Password { get; set; }

        public void Assign(UserAccount userAccount)
        {
            Name = userAccount.Name;
            RoleName = userAccount.RoleName;
            Password = userAccount.Password;
        }
    }
}
