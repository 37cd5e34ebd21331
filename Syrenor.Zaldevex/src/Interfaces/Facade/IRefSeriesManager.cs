/*
 * Declares create, read, update and delete for series keyed by description. CanDelete passes a
 * message back through its out parameter for use before Delete.
 */
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Facade
{
    public interface IRefSeriesManager
    {
        IEnumerable<RefSeries> GetAll();

        void Insert(RefSeries series);

        bool Exists(string seriesDescription);

        void Update(RefSeries refSeries);

        bool CanDelete(string description, out string message);

        void Delete(string description);
    }
}
