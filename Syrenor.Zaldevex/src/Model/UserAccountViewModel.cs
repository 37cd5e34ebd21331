/*
 * Combines an account with optional extra details: the constructor copies the account through
 * Assign and takes ClsCodeDefault and EmailAddress from userExtra, leaving both null when
 * userExtra is null.
 */
using System;
using System.Diagnostics.CodeAnalysis;
namespace Syrenor.Zaldevex.Model
{
    [ExcludeFromCodeCoverage]
    public class UserAccountViewModel : UserAccount
    {
        public UserAccountViewModel()
        {
        }

        public UserAccountViewModel(UserAccount userAccount, UserExtra userExtra)
        {
            Assign(userAccount);
            ClsCodeDefault = userExtra?.ClsCodeDefault;
            EmailAddress = userExtra?.EmailAddress;
        }

        public String ClsCodeDefault { get; set; }
        public String EmailAddress { get; set; }
    }
}
