/*
 * Declares circulation operations on books identified by barcode. Try methods take a barcode and
 * person id and return a TransResult. Do methods take the data the matching action needs, and
 * DoReturn and DoLostBook hand back a long. Other members look up catalogue and transaction data
 * by barcode, list unpaid lost books by person, class or library, record damage, and detach a
 * person from transactions.
 */
using System;
using System.Collections.Generic;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;
using Syrenor.Lib.Common;

namespace Syrenor.Zaldevex.Interfaces.Logic
{
    public interface ITransactionProcessorLogic
    {
        void AddRepositoriesToUnitOfWork(IUnitOfWork unitOfWork);
        void DoIssue(string barcode, long personId, DateTime dueDate);
        long DoReturn(string barcode, string lateNotes, bool damaged, string damageNotes, bool damageRepairable);
        void DoRenewal(string barcode, long personId, DateTime dueDate);
        long DoLostBook(string barcode, string lostNotes);
        /// <summary>
        /// TryIssue alone also takes isTeacher, so its result can depend on the borrower's kind as
        /// well as on the barcode and person.
        /// </summary>
        TransResult TryIssue(string barcode, long personId, bool isTeacher);
        TransResult TryReturn(string barcode, long personId);
        TransResult TryRenewal(string barcode, long personId);
        TransResult TryLost(string barcode, long personId);
        IEnumerable<TransView> GetUnpaidLostBooksForPerson(long personId);
        IEnumerable<TransView> GetUnpaidLostBooksForClass(string clsCode);
        Catalogue GetCatalogue(string barcode);
        CatalogueView GetCatalogueView(string barcode);
        IEnumerable<TransView> GetUnpaidLostBooks(string libraryCode, string clsCode);
        void RecordDamaged(string barcode, bool damagedRepairable, string damageNotes, DateTime dateRecorded, string recordedBy);
        Trans GetLatestTransactionForBarcode(string barcode);
        void DoMakeActive(string barcode);
        void RemovePersonFromTrans(long personId);
        void RemovePersonFromTransactions(long personId);
    }
}
