/*
 * Holds only the name of a user role.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Syrenor.Zaldevex.Model
{
    [ExcludeFromCodeCoverage]
    public class UserRole
    { 
        public String Name { get; set; }
    }
}
