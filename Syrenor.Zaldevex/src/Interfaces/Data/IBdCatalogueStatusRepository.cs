/*
 * Declares create, read, update and delete access to catalogue statuses, with Get and Delete keyed
 * by the string status code.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Syrenor.Zaldevex.Model;
namespace Syrenor.Zaldevex.Interfaces.Data
{
    public interface IBdCatalogueStatusRepository : IRepository
    {
        List<BdCatalogueStatus> GetAll();
        BdCatalogueStatus Get(string catStsCode);
        void Insert(BdCatalogueStatus bdCatalogueStatus);
        void Update(BdCatalogueStatus bdCatalogueStatus);
        void Delete(string catStsCode);
    }
}
