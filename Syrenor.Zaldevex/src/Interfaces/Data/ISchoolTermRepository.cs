/*
 * Manages school terms keyed by a long id. GetForDate returns a single SchoolTerm for a given
 * date, in the same way IHolidayRepository does.
 */
using Syrenor.Zaldevex.Model;
using System;
using System.Collections.Generic;

namespace Syrenor.Zaldevex.Interfaces.Data
{
	public interface ISchoolTermRepository : IRepository
	{
		IEnumerable<SchoolTerm> GetAll();
		SchoolTerm Get(long schoolTermId);
		long Insert(SchoolTerm schoolTerm);
		void Update(SchoolTerm schoolTerm);
		void Delete(long schoolTermId);
		SchoolTerm GetForDate(DateTime date);
	}
}
