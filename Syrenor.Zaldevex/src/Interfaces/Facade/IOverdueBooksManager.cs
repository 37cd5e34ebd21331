/*
 * Declares overdue book queries that share one filter set of days overdue, name, class code and
 * year code. They come in three variants (all, for email, and without email), plus extra user
 * details for a class.
 */
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Facade
{
    public interface IOverdueBooksManager
    {
        IEnumerable<OverdueBooksView> GetOverdueBooks( int daysOverdue, string name, string clsCode, string yearCode );

        IEnumerable<OverdueBooksView> GetOverdueBooksForEmail( int daysOverdue, string name, string clsCode, string yearCode );

        IEnumerable<OverdueBooksView> GetOverdueBooksWithoutEmail( int daysOverdue, string name, string clsCode, string yearCode );

        IEnumerable<UserExtra> GetExtraDetailsForClass( string clsCode );
    }
}
