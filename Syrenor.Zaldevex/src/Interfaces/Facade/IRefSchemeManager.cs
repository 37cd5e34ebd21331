/*
 * Declares create, read, update and delete for classification schemes keyed by scheme code. It
 * adds AddSchemeIfNotExist, and CanDelete passes a message back through its out parameter.
 */
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Facade
{
    public interface IRefSchemeManager
    {
        IEnumerable<RefScheme> GetAll();
        bool Exists(string schemeCode);

        void Insert(RefScheme refScheme);
        void Update(RefScheme refScheme);
        bool CanDelete(string schemeCode, out string message);
        void Delete(string schemeCode);
        void AddSchemeIfNotExist(RefScheme refScheme);
    }
}
