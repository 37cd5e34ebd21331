/*
 * Declares Holiday maintenance keyed by a long id, plus GetForDate, which returns one Holiday for
 * a given date.
 */
using System;
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Facade
{
    public interface IHolidayManager
    {
        IEnumerable<Holiday> GetAll();

        Holiday Get( long holidayId );

        long Insert( Holiday holiday);

        void Update( Holiday holiday );

        bool CanDelete( long holidayId, out string message );

        void Delete( long holidayId );

        Holiday GetForDate(DateTime date);
    }
}
