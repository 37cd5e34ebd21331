/*
 * Declares dashboard reads over transactions: all of them, a nullable date range, books out but
 * not overdue, and overdue books, plus late and lost lists in their own TransViewLate and
 * TransViewLost types.
 */
using System;
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Facade
{
    public interface IDashboardManager
    {
        IEnumerable<TransView> GetAll();

        IEnumerable<TransView> GetAllForDates( DateTime? fromDate, DateTime? toDate );

        IEnumerable<TransView> GetBooksOutButNotOverdue();

        IEnumerable<TransView> GetBooksOverdue();

        IEnumerable<TransViewLate> GetLateBooks();

        IEnumerable<TransViewLost> GetLostBooks();
    }
}
