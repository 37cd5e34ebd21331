/*
 * Declares a single query that returns every author lookup entry as a list.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Data
{
    public interface IAuthorLookupRepository : IRepository
    {
        List<AuthorLookup> GetAuthors();
    }
}
