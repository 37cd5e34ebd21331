/*
 * Declares create, read, update and delete for publishers keyed by name. CanDelete returns a bool
 * and passes a message through its out parameter for use before Delete.
 */
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Facade
{
    public interface IRefPublisherManager
    {
        IEnumerable<RefPublisher> GetAll();
        bool Exists(string name);

        void Insert(RefPublisher refPublisher);
        void Update(RefPublisher refPublisher);
        bool CanDelete(string name, out string message);
        void Delete(string name);
    }
}
