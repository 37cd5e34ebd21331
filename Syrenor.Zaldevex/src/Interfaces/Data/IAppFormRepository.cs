/*
 * Declares read-only access to application forms, either all of them or only the check-listable
 * subset.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Syrenor.Zaldevex.Model;
namespace Syrenor.Zaldevex.Interfaces.Data
{
    public interface IAppFormRepository : IRepository
    {
        IEnumerable<AppForm> GetAll();
        IEnumerable<AppForm> GetAllCheckListable();
    }
}
