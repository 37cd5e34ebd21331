/*
 * Declares one call that updates the demo data dates from a given date.
 */
using System;

namespace Syrenor.Zaldevex.Interfaces.Facade
{
    public interface IDemoDataManager
    {
        void UpdateDemoDates( DateTime date );
    }
}
