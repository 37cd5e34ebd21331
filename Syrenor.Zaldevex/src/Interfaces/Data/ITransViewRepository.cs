/*
 * Declares read-only queries over TransView records that filter one record type by class code,
 * person id, date range, or overdue, late or lost state. Most return a sequence, two return an
 * integer maximum, and Get returns a single record by a long id.
 */
using Syrenor.Zaldevex.Model;
using System;
using System.Collections.Generic;

namespace Syrenor.Zaldevex.Interfaces.Data
{
    public interface ITransViewRepository : IBaseReadableRepository<TransView>
    {
        IEnumerable<TransView> GetForClass( string clsCode );

        IEnumerable<TransView> GetForPerson( long personId );

        /// <summary>
        /// Both bounds are nullable DateTime values, so a caller may pass null for either end; the
        /// signature leaves the meaning of a null bound to the implementing class.
        /// </summary>
        IEnumerable<TransView> GetForDates( DateTime? fromDateTime, DateTime? toDateTime );

        IEnumerable<TransView> GetBooksOutButNotOverdue();

        IEnumerable<TransView> GetBooksOverdue();

        IEnumerable<TransView> GetBooksOverdueForClass( string clsCode );

        IEnumerable<TransView> GetBooksOverdueForBorrower( long personId );

        int GetMaxDaysOverdueForClass( string clsCode );

        int GetMaxDaysOverdueForBorrower( long personId );

        IEnumerable<TransView> GetLateBooks();

        IEnumerable<TransView> GetLostBooks();

        IEnumerable<TransView> GetLostBooks( string libraryCode, string clsCode );

        IEnumerable<TransView> GetAllByDeweyNoAndGender( string classCode, string gender );

        IEnumerable<TransView> GetAllByDeweyCategory( string deweyCategory );

        IEnumerable<TransView> GetAllOutstanding();

        IEnumerable<TransView> GetLostForPerson(long personId);

        IEnumerable<TransView> GetLostForClass( string clsCode );

        TransView Get( long trnId );
    }
}
