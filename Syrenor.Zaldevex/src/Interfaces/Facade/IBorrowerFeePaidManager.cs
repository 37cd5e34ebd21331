/*
 * Declares queries and writes for borrower fee payments, returned as BorrowerFeePaidViewModel
 * items per person, class or library, with a yes or no check of whether a person has paid.
 */
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Facade
{
    public interface IBorrowerFeePaidManager
    {
        IEnumerable<BorrowerFeePaidViewModel> GetAll();

        bool PersonHasPaidFee( long personId );

        IEnumerable<BorrowerFeePaidViewModel> GetForPersonId( long personId );

        IEnumerable<BorrowerFeePaidViewModel> GetLostButPaidForForPersonId( long personId );

        IEnumerable<BorrowerFeePaidViewModel> GetLostButPaidForForClass( string clsCode );

        IEnumerable<BorrowerFeePaidViewModel> GetLostButPaidFor( string libraryCode, string clsCode );

        bool Exists( long borrowerFeePaidId );

        void Update( BorrowerFeePaid borrowerFeePaid );

        void Delete( long borrowerFeePaidId );

        /// <summary>
        /// Lost-book payments and library-fee payments use separate insert methods over the same
        /// BorrowerFeePaid type, and each returns a long.
        /// </summary>
        long InsertLostBooksPayment( BorrowerFeePaid borrowerFeePaid );

        long InsertLibraryFeePayment( BorrowerFeePaid borrowerFeePaid );
    }
}
