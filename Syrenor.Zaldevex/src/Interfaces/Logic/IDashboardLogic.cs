/*
 * Declares the dashboard lists of late books and lost books.
 */
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Logic
{
    public interface IDashboardLogic
    {
        IEnumerable<TransViewLate> GetLateBooks();

        IEnumerable<TransViewLost> GetLostBooks();
    }
}
