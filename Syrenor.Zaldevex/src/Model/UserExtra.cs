/*
 * Extra per-user values beside a username; HasData is true when ClsCodeDefault or EmailAddress is
 * non-empty, ignoring Username, so a record with only a username counts as empty.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Syrenor.Zaldevex.Model
{
    [ExcludeFromCodeCoverage]
    public class UserExtra
    {
        public String Username { get; set; }
        public String EmailAddress { get; set; }
        public String ClsCodeDefault { get; set; }
        public bool HasData()
        {
            var anyData = !string.IsNullOrEmpty(ClsCodeDefault)
                          || !string.IsNullOrEmpty(EmailAddress)
                ;
            return anyData;
        }

    }
}
