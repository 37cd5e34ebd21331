/*
 * Declares the facade for lending by barcode and person id. Issue, return, renewal and loss each
 * have a Try method returning a TransResult and a matching Do method. The Do method takes the
 * further inputs, such as a due date or notes. It also offers transaction views filtered many
 * ways, overdue and reading totals, unpaid lost books, damage notes, and making items active.
 */
using System;
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Facade
{
    public interface ITransactionManager
    {
        /// <summary>
        /// isTeacher defaults to false, so callers issuing to pupils can omit it.
        /// </summary>
        TransResult TryIssue(string barcode, long personId, bool isTeacher = false);

        TransResult TryReturn(string barcode, long personId);
        TransResult TryRenewal(string barcode, long personId);
        TransResult TryLost(string barcode, long personId);


        /// <summary>
        /// DoIssue and DoRenewal take the due date from the caller and return nothing.
        /// </summary>
        void DoIssue(string barcode, long personId, DateTime dueDate);

        /// <summary>
        /// DoReturn and DoLostBook return a long.
        /// </summary>
        long DoReturn(string barcode, string lateNotes, bool damaged, string damageNotes, bool damageRepairable);

        /// <summary>
        /// Takes the repairable flag and notes for a barcode apart from a return.
        /// </summary>
        void RecordDamaged(string barcode, bool damagedRepairable, string damageNotes);

        void DoRenewal(string barcode, long personId, DateTime dueDate);

        long DoLostBook(string barcode, string lostNotes);



        /// <summary>
        /// Every filter defaults to an empty string, so the call can be made with no arguments.
        /// </summary>
        IEnumerable<TransView> GetAllTransView(string libraryCode = "", string locnCode = "", string yearCode = "",
            string clsCode = "");

        IEnumerable<TransView> GetAllOutstanding();
        IEnumerable<TransView> GetTransForClass(string clsCode);


        IEnumerable<TransView> GetTransForPerson(long personId);

        /// <summary>
        /// Both dates are nullable, so a caller may pass null for either bound.
        /// </summary>
        IEnumerable<TransView> GetTransForDates(DateTime? fromDateTime, DateTime? toDateTime);

        IEnumerable<TransView> GetTransForBarcode(string barcode);


        void Delete(long trnId);


        int GetMaxDaysOverdueForClass(string clsCode);

        /// <summary>
        /// Needs the class code as well as the person id, unlike the per-class variant that takes
        /// only the code.
        /// </summary>
        int GetMaxDaysOverdueForBorrower(string clsCode, long personId);

        bool IsOut(string barcode);

        IEnumerable<ClassTotals> GetActiveClassTotalReadFor(DateTime? fromDate, DateTime? toDate, string clsCode);

        IEnumerable<BorrowerTotals> GetActiveBorrowerTotalReadFor(DateTime? fromDate, DateTime? toDate,
            string clsCode);

        IEnumerable<TransView> GetUnpaidLostBooksForPerson(long personId);

        IEnumerable<Borrower> GetBorrowersWithUnpaidLostBooksForClass(string clsCode);

        /// <summary>
        /// The barcode is passed by ref, so the implementation may change the caller's string. The
        /// caller should read the variable again after the call.
        /// </summary>
        Catalogue GetCatalogue(ref string barcode);

        CatalogueView GetCatalogueView(ref string barcode);

        IEnumerable<TransView> GetUnpaidLostBooks(string libraryCode, string clsCode);

        IEnumerable<TransView> GetAllDamagedTransView();
        IEnumerable<TransNote> GetAllDamagedNotes();

        /// <summary>
        /// Works on a transaction id, as do the notes methods below.
        /// </summary>
        void RemoveDamageData(long trnId);


        Trans GetLatestTransactionForBarcode(string barcode);

        IEnumerable<TransNote> GetDamagedNotesForTransaction(long trnId);

        TransView GetTransView(long trnId);

        IEnumerable<TransView> GetAllTransViewForIsbn(string isbn);

        /// <summary>
        /// TryMakeActive returns a string, and DoMakeActive has a single-barcode and a batch
        /// overload.
        /// </summary>
        string TryMakeActive(string barcode);
        void DoMakeActive(string barcode);
        void DoMakeActive(IEnumerable<string> barcodes);
        IEnumerable<TransNote> GetAllNotesForTransaction(long trnId);
        /// <summary>
        /// Takes the full set of notes for one transaction id in one call.
        /// </summary>
        void SaveNotesForTransaction(long trnId, IEnumerable<TransNote> transNotes);
        IEnumerable<TransView> GetAllTransViewForBarcode(string barcode);
    }
}
