/*
 * Declares create, read, update and delete for school terms keyed by a long id. It adds a lookup
 * of the term for a given date and a CanDelete check that returns a message.
 */
using System;
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Facade
{
    public interface ISchoolTermManager
    {
        IEnumerable<SchoolTerm> GetAll();
        SchoolTerm Get(long schoolTermId);
        long Insert(SchoolTerm schoolTerm);
        void Update(SchoolTerm schoolTerm);
        void Delete(long schoolTermId);

        /// <summary>
        /// Returns the SchoolTerm for a date; the caller gets one term, not a list.
        /// </summary>
        SchoolTerm GetForDate(DateTime date);

        bool CanDelete(long schoolTermId, out string message);
    }
}
