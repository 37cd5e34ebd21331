/*
 * Manages holidays keyed by a long id. GetForDate returns a single Holiday for a given date
 * instead of a list.
 */
using System;
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Data
{
	public interface IHolidayRepository : IRepository
	{
		IEnumerable<Holiday> GetAll();
		Holiday Get(long holidayId);
		long Insert(Holiday holiday);
		void Update(Holiday holiday);
		void Delete(long holidayId);
		Holiday GetForDate(DateTime date);
	}
}
