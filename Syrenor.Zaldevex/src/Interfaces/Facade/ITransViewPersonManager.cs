/*
 * Declares transaction lookups by person, identified by surname, first names and gender rather
 * than an id. It can anonymize either that person or a list of transactions, each returning an
 * int.
 */
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Facade
{
    public interface ITransViewPersonManager
    {
        IEnumerable<TransViewPerson> GetAll();

        IEnumerable<TransView> GetAllForPerson(string surname, string firstNames, string gender);

        int AnonymizePerson(string surname, string firstNames, string gender);

        int AnonymizeTransactions(IEnumerable<long> transactionIds, string gender);


    }
}
