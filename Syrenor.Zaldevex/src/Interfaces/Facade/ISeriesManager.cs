/*
 * Declares series listing and adding. There are two AddSeriesIfNotExist overloads, taking either a
 * RefSeries or only a description string.
 */
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Facade
{
    public interface ISeriesManager
    {
        IEnumerable<RefSeries> GetAll();

        void AddSeries(string seriesDescription);

        void AddSeriesIfNotExist(RefSeries refSeries);

        void AddSeriesIfNotExist(string seriesDescription);
    }
}
