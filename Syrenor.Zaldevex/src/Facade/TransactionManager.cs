/*
 * Serves as the facade for loan transactions. Issue, return, renewal, loss and damage recording go
 * through the injected processor logic, and most methods first record their arguments in a logging
 * context through CreateLoggingContext. Read methods build filters and named parameters for the
 * transaction view repository and sort some results newest first. Writes that span several
 * repositories run inside the shared unit of work. Each such write first registers the
 * repositories it needs and then runs its steps in one DoTransaction call. TryMakeActive only
 * composes a warning text, while DoMakeActive makes the change.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Syrenor.Zaldevex.Common.Helpers;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Interfaces.Facade;
using Syrenor.Zaldevex.Interfaces.Logic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Facade {
	public class TransactionManager : BaseManager, ITransactionManager {
		private readonly ITransactionProcessorLogic transactionProcessorLogic;
		private readonly ITransRepository transRepository;
		private readonly ITransViewRepository transViewRepository;
		private readonly ITransTotalsRepository transTotalsRepository;
		private readonly IBorrowerManager borrowerManager;
		/// <summary>
		/// This unit of work is shared by every method of this instance. The constructor registers
		/// the processor's repositories with it, and later methods add more repositories before
		/// they open a transaction.
		/// </summary>
		private readonly IUnitOfWork unitOfWork;
		private readonly ITransNoteRepository transNoteRepository;
		private readonly ICatalogueRepository catalogueRepository;
		private readonly IConfigManager configManager;
		private readonly IBorrowerFeePaidLogic borrowerFeePaidLogic;
		private readonly IActivityHistoryLogic activityHistoryLogic;

		public TransactionManager(ITransactionProcessorLogic transactionProcessorLogic, ITransRepository transRepository, ITransViewRepository transViewRepository, ITransTotalsRepository transTotalsRepository, IBorrowerManager borrowerManager, IUnitOfWork unitOfWork, ITransNoteRepository transNoteRepository, ICatalogueRepository catalogueRepository, IConfigManager configManager, IBorrowerFeePaidLogic borrowerFeePaidLogic, IActivityHistoryLogic activityHistoryLogic) {
			this.transactionProcessorLogic = transactionProcessorLogic;
			this.transRepository = transRepository;
			this.transViewRepository = transViewRepository;
			this.transTotalsRepository = transTotalsRepository;
			this.borrowerManager = borrowerManager;
			this.unitOfWork = unitOfWork;
			this.transNoteRepository = transNoteRepository;
			this.catalogueRepository = catalogueRepository;
			this.configManager = configManager;
			this.borrowerFeePaidLogic = borrowerFeePaidLogic;
			this.activityHistoryLogic = activityHistoryLogic;
			// The processor logic's repositories are registered here, once, so that any later
			// DoTransaction call on this unit of work covers them.
			this.transactionProcessorLogic.AddRepositoriesToUnitOfWork(unitOfWork);
		}

		/// <summary>
		/// Each Try method forwards its arguments to the processor logic and returns its
		/// TransResult unchanged. This layer adds nothing beyond the logging context.
		/// </summary>
		public TransResult TryIssue(string barcode, long personId, bool isTeacher = false) {
			CreateLoggingContext(new Dictionary<string, object> { { "barcode", barcode }, { "personId", personId }, { "isTeacher", isTeacher } });
			var result = transactionProcessorLogic.TryIssue(barcode, personId, isTeacher);
			return result;
		}
		public TransResult TryReturn(string barcode, long personId) {
			CreateLoggingContext(new Dictionary<string, object> { { "barcode", barcode }, { "personId", personId } });
			var result = transactionProcessorLogic.TryReturn(barcode, personId);
			return result;
		}
		public TransResult TryRenewal(string barcode, long personId) {
			CreateLoggingContext(new Dictionary<string, object> { { "barcode", barcode }, { "personId", personId } });
			var result = transactionProcessorLogic.TryRenewal(barcode, personId);
			return result;
		}
		public TransResult TryLost(string barcode, long personId) {
			CreateLoggingContext(new Dictionary<string, object> { { "barcode", barcode }, { "personId", personId } });
			var result = transactionProcessorLogic.TryLost(barcode, personId);
			return result;
		}

		/// <summary>
		/// The due date comes from the caller and is passed on as given; this method does not
		/// compute it.
		/// </summary>
		public void DoIssue(string barcode, long personId, DateTime dueDate) {
			CreateLoggingContext(new Dictionary<string, object> { { "barcode", barcode }, { "personId", personId }, { "dueDate", dueDate } });
			 transactionProcessorLogic.DoIssue(barcode, personId, dueDate);
		}

		/// <summary>
		/// The long returned by the processor logic is passed back to the caller unchanged.
		/// </summary>
		public long DoReturn(string barcode, string lateNotes, bool damaged, string damageNotes, bool damageRepairable) {
			CreateLoggingContext(new Dictionary<string, object> { { "barcode", barcode }, { "lateNotes", lateNotes }, { "damaged", damaged }, { "damageNotes", damageNotes }, { "damageRepairable", damageRepairable } });
			var result = transactionProcessorLogic.DoReturn(barcode, lateNotes, damaged, damageNotes, damageRepairable);
			return result;
		}
		public void RecordDamaged(string barcode,bool damagedRepairable, string damageNotes) {
			CreateLoggingContext(new Dictionary<string, object> { { "barcode", barcode }, { "damageRepairable", damagedRepairable }, { "damageNotes", damageNotes } });
			// The local time and the current user name are captured here and passed into the
			// processor logic, so that method gets them as arguments rather than reading them
			// itself.
			var dateTime = DateTime.Now;
			var userName = UserHelper.GetUserName();
			transactionProcessorLogic.RecordDamaged(barcode, damagedRepairable, damageNotes, dateTime, userName);
		}
		public void DoRenewal(string barcode, long personId, DateTime dueDate) {
			CreateLoggingContext(new Dictionary<string, object> { { "barcode", barcode }, { "personId", personId }, { "dueDate", dueDate } });
			 transactionProcessorLogic.DoRenewal(barcode, personId, dueDate);
		}
		public long DoLostBook(string barcode, string lostNotes) {
			CreateLoggingContext(new Dictionary<string, object> { { "barcode", barcode }, { "lostNotes", lostNotes } });
			var result = transactionProcessorLogic.DoLostBook(barcode, lostNotes);
			return result;
		}

		public IEnumerable<TransView> GetAllTransView(string libraryCode = "", string locnCode = "", string yearCode = "", string clsCode = "") {
			CreateLoggingContext(new Dictionary<string, object> { { "libraryCode", libraryCode }, { "locnCode", locnCode }, { "yearCode", yearCode }, { "clsCode", clsCode } });
			var filter = string.Empty;
			var parameters = new List<IDbDataParameter>();
			if (!string.IsNullOrWhiteSpace(libraryCode)) {
				// AND is added only when an earlier condition is already present, so the first
				// condition never has a leading AND; the same check repeats for each optional
				// filter below.
				if (!string.IsNullOrEmpty(filter)) {
					filter += "\nAND ";
				}
				filter += " t.LocLibraryId = @LibraryCode ";
				parameters.Add(new DbParameter("LibraryCode", libraryCode));
			}
			if (!string.IsNullOrWhiteSpace(locnCode)) {
				if (!string.IsNullOrEmpty(filter)) {
					filter += "\nAND ";
				}
				filter += " t.LocCode = @LocnCode ";
				parameters.Add(new DbParameter("LocnCode", locnCode));
			}
			if (!string.IsNullOrWhiteSpace(yearCode)) {
				if (!string.IsNullOrEmpty(filter)) {
					filter += "\nAND ";
				}
				filter += " t.BorSstId = @YearCode ";
				parameters.Add(new DbParameter("YearCode", yearCode));
			}
			if (!string.IsNullOrWhiteSpace(clsCode)) {
				if (!string.IsNullOrEmpty(filter)) {
					filter += "\nAND ";
				}
				filter += " t.ClsCode = @ClsCode ";
				parameters.Add(new DbParameter("ClsCode", clsCode));
			}
			// The order of the parameters in the array follows the order of the checks above:
			// library, location, year, then class.
			var result = transViewRepository.GetAll(filter, parameters.ToArray());
			return result;
		}

		public IEnumerable<TransView> GetAllOutstanding() {
			var result = transViewRepository.GetAllOutstanding();
			return result;
		}

		public IEnumerable<TransView> GetTransForClass(string clsCode) {
			CreateLoggingContext("clsCode", clsCode);
			var result = transViewRepository.GetForClass(clsCode);
			return result;
		}
		public IEnumerable<TransView> GetTransForPerson(long personId) {
			CreateLoggingContext("personId", personId);
			var result = transViewRepository.GetForPerson(personId);
			return result;
		}
		public IEnumerable<TransView> GetTransForDates(DateTime? fromDateTime, DateTime? toDateTime) {
			CreateLoggingContext(new Dictionary<string, object> { { "fromDateTime", fromDateTime }, { "toDateTime", toDateTime } });
			var result = transViewRepository.GetForDates(fromDateTime, toDateTime);
			return result;
		}
		public IEnumerable<TransView> GetTransForBarcode(string barcode) {
			CreateLoggingContext(new Dictionary<string, object> { { "barcode", barcode } });
			// History for a barcode is returned with the most recent issue first, using DateBorrowed.
			var result = transViewRepository.GetAll("bc.cdtnum = @barcode", new DbParameter("barcode", barcode)).OrderByDescending(t => t.DateBorrowed);
			return result;
		}
		public void Delete(long trnId) {
			CreateLoggingContext("trnId", trnId);
			transRepository.Delete(trnId);
		}

		public int GetMaxDaysOverdueForClass(string clsCode) {
			CreateLoggingContext("clsCode", clsCode);
			var result = transViewRepository.GetMaxDaysOverdueForClass(clsCode);
			return result;
		}

		/// <summary>
		/// clsCode only goes into the logging context; the lookup itself uses nothing but personId.
		/// </summary>
		public int GetMaxDaysOverdueForBorrower(string clsCode, long personId) {
			CreateLoggingContext(new Dictionary<string, object> { { "clsCode", clsCode }, { "personId", personId } });
			var result = transViewRepository.GetMaxDaysOverdueForBorrower(personId);
			return result;
		}
		/// <summary>
		/// Any open transaction found for the barcode counts as out on loan, so the method returns
		/// true whenever FindOpenTransaction gives back a non-null row.
		/// </summary>
		public bool IsOut(string barcode) {
			CreateLoggingContext("barcode", barcode);
			var openTransaction = transRepository.FindOpenTransaction(barcode);
			var result = openTransaction != null;
			return result;
		}

		public IEnumerable<ClassTotals> GetActiveClassTotalReadFor(DateTime? fromDate, DateTime? toDate, string clsCode) {
			CreateLoggingContext(new Dictionary<string, object> { { "fromDate", fromDate }, { "toDate", toDate }, { "clsCode", clsCode } });
			var result = transTotalsRepository.GetActiveClassTotalReadFor(fromDate, toDate, clsCode);
			return result;
		}
		public IEnumerable<BorrowerTotals> GetActiveBorrowerTotalReadFor(DateTime? fromDate, DateTime? toDate, string clsCode) {
			CreateLoggingContext(new Dictionary<string, object> { { "fromDate", fromDate }, { "toDate", toDate }, { "clsCode", clsCode } });
			var result = transTotalsRepository.GetActiveBorrowerTotalReadFor(fromDate, toDate, clsCode);
			return result;
		}
		public IEnumerable<TransView> GetUnpaidLostBooksForPerson(long personId) {
			CreateLoggingContext("personId", personId);
			var result = transactionProcessorLogic.GetUnpaidLostBooksForPerson(personId);
			return result;
		}
		/// <summary>
		/// The current class members and the unpaid lost-book list are each loaded once. Every
		/// member with at least one unpaid entry is then reloaded in full through
		/// borrowerManager.Get, so there is one extra lookup per matching member. The results
		/// follow the order of the class member list.
		/// </summary>
		public IEnumerable<Borrower> GetBorrowersWithUnpaidLostBooksForClass(string clsCode) {
			CreateLoggingContext("clsCode", clsCode);
			var result = new List<Borrower>();
			var classMembers = borrowerManager.GetAllCurrentForClass(clsCode);
			// ToList fixes the unpaid list, so the Any check for each member scans this in-memory
			// list rather than running the query again.
			var unpaidListForClass = transactionProcessorLogic.GetUnpaidLostBooksForClass(clsCode).ToList();
			foreach (var classMember in classMembers) {
				var hasUnpaidForClassMember = unpaidListForClass.Any(t => t.PersonId == classMember.PersonId);
				if (!hasUnpaidForClassMember) {
					continue;
				}
				result.Add(borrowerManager.Get(classMember.PersonId));
			}
			return result;
		}
		/// <summary>
		/// The barcode is taken by ref, but nothing here assigns to it, so the caller's variable
		/// comes back unchanged; the same holds for GetCatalogueView.
		/// </summary>
		public Catalogue GetCatalogue(ref string barcode) {
			CreateLoggingContext("barcode", barcode);
			var result = transactionProcessorLogic.GetCatalogue(barcode);
			return result;
		}
		public CatalogueView GetCatalogueView(ref string barcode) {
			CreateLoggingContext("barcode", barcode);
			var result = transactionProcessorLogic.GetCatalogueView(barcode);
			return result;
		}
		public IEnumerable<TransView> GetUnpaidLostBooks(string libraryCode, string clsCode) {
			CreateLoggingContext(new Dictionary<string, object> { { "libraryCode", libraryCode }, { "clsCode", clsCode } });
			var result = transactionProcessorLogic.GetUnpaidLostBooks(libraryCode, clsCode);
			return result;
		}
		public IEnumerable<TransView> GetAllDamagedTransView() {
			// Damaged transactions are those with a non-zero TrnId and a damage date. ToList
			// materializes the list, which is sorted newest DamageDateEntered first.
			var result = transViewRepository.GetAll("TrnId <> 0 AND DamageDate is not null").OrderByDescending(t=>t.DamageDateEntered).ToList();
			return result;
		}
		public IEnumerable<TransNote> GetAllDamagedNotes() {
			// This uses the same damaged filter and ordering as GetAllDamagedTransView. Each
			// transaction in the loop below then triggers its own note query.
			var trans = transViewRepository.GetAll("TrnId <> 0 AND DamageDate is not null").OrderByDescending(t=>t.DamageDateEntered);
			var result = new List<TransNote>();
			foreach (var tran in trans) {
				// Only damage notes are collected. They are grouped in the order of the
				// transactions, from the newest damage date to the oldest.
				result.AddRange(transNoteRepository.GetAllForTrnId(tran.TrnId).Where(t=>t.NoteType == TransNote.NoteTypeDamaged));
			}
			return result;
		}
		/// <summary>
		/// Registers the three repositories and then, in one DoTransaction call, clears the damage
		/// date, resets the repairable flag, saves those fields and deletes the notes.
		/// </summary>
		public void RemoveDamageData(long trnId) {
			CreateLoggingContext(new Dictionary<string, object> { { "trnId", trnId } });
			unitOfWork.AddRepository(transRepository);
			unitOfWork.AddRepository(transNoteRepository);
			unitOfWork.AddRepository(catalogueRepository);
			unitOfWork.DoTransaction(() => {
				var trans = transRepository.GetTransaction(trnId);
				trans.DamageDateEntered = null;
				trans.DamagedRepairable = false;
				// The damage fields are saved through UpdateDamageData before any note is deleted;
				// both steps run inside the same DoTransaction call.
				transRepository.UpdateDamageData(trans);
				// Every note on the transaction is deleted, not only the damage ones that the
				// damaged-note queries return.
				var notes = transNoteRepository.GetAllForTrnId(trnId);
				foreach (var note in notes) {
					transNoteRepository.Delete(note.TrnNoteId);
				}
			});
		}
		public Trans GetLatestTransactionForBarcode(string barcode) {
			CreateLoggingContext(new Dictionary<string, object> { { "barcode", barcode } });
			var result = transactionProcessorLogic.GetLatestTransactionForBarcode(barcode);
			return result;
		}

		public IEnumerable<TransNote> GetDamagedNotesForTransaction(long trnId) {
			CreateLoggingContext(new Dictionary<string, object> { { "trnId", trnId } });
			var result = new List<TransNote>();
			// As with the all-damaged list, only notes of the damage type count.
			result.AddRange(transNoteRepository.GetAllForTrnId(trnId).Where(t=>t.NoteType == TransNote.NoteTypeDamaged));
			return result;
		}
		/// <summary>
		/// Filters the view on Isbn through a named parameter and returns the matches newest
		/// DateBorrowed first.
		/// </summary>
		public IEnumerable<TransView> GetAllTransViewForIsbn(string isbn) {
			CreateLoggingContext(new Dictionary<string, object> { { "isbn", isbn } });
			var filter = " t.Isbn = @Isbn ";
			var parameters = new IDbDataParameter[]{new DbParameter("Isbn", isbn)};
			var result = transViewRepository.GetAll(filter, parameters).OrderByDescending(t => t.DateBorrowed);
			return result;
		}
		/// <summary>
		/// Throws ArgumentException when no catalogue row matches the barcode. Otherwise it returns
		/// an empty string unless the item has the lost status and its latest transaction carries a
		/// DateLost. In that case the text names the previous borrower and ends with a confirmation
		/// question. For example, a lost item whose last loan has a DateLost and a matching payment
		/// entry gives the borrower sentence, the verify line and the question.
		/// </summary>
		public string TryMakeActive(string barcode) {
			CreateLoggingContext(new Dictionary<string, object> { { "barcode", barcode } });
			var warningString = string.Empty;
			var catalogue = catalogueRepository.Get("a.barcode = @barcode", new DbParameter("barcode", barcode));
			if (catalogue == null) {
				throw new ArgumentException("Unable to find catalogue entry for barcode: " + barcode, "barcode");
			}
			if (catalogue.CatStsCode == BdCatalogueStatus.CatStatusCodeLost) {
				var latestTransactionForBarcode = GetLatestTransactionForBarcode(barcode);
				if (latestTransactionForBarcode != null) {
					// Because of the && operator, HasPaymentEntry is called only when
					// UseLostPayments returns true; when lost payments are off, the verify line is
					// never added.
					var paymentForLatestForPerson = this.configManager.UseLostPayments() && borrowerFeePaidLogic.HasPaymentEntry(barcode, latestTransactionForBarcode.PersonId.Value);
					var wasLost = latestTransactionForBarcode.DateLost.HasValue;
					if (wasLost) {
						warningString = "This book was lost and has been on issue to " + latestTransactionForBarcode.BorrowerName +" previous."+(paymentForLatestForPerson ?" Please verify lost book handling for previous borrower." : string.Empty) + "\nAre you sure you want to do this?";
					}
				}
			}
			return warningString;
		}
		public void DoMakeActive(string barcode) {
			CreateLoggingContext(new Dictionary<string, object> { { "barcode", barcode } });
			// The activity history repositories are registered before the transaction opens, so
			// any writes DoMakeActive makes through them take part in it.
			activityHistoryLogic.AddRepositoriesToUnitOfWork(unitOfWork);
			unitOfWork.DoTransaction(() => {
				transactionProcessorLogic.DoMakeActive(barcode);
			});
		}
		/// <summary>
		/// Every barcode is handled inside a single DoTransaction call. An exception on one barcode
		/// leaves the loop, so any later barcodes are not processed.
		/// </summary>
		public void DoMakeActive(IEnumerable<string> barcodes) {
			CreateLoggingContext(new Dictionary<string, object> { { "barcodes", barcodes } }); 
			activityHistoryLogic.AddRepositoriesToUnitOfWork(unitOfWork);
			unitOfWork.DoTransaction(() => {
				foreach (var barcode in barcodes) {
					transactionProcessorLogic.DoMakeActive(barcode);
				}
			});
		}

		public TransView GetTransView(long trnId) {
			CreateLoggingContext(new Dictionary<string, object> { { "TrnId", trnId } });
			return transViewRepository.Get(trnId);
		}
		public IEnumerable<TransNote> GetAllNotesForTransaction(long trnId) {
			CreateLoggingContext(new Dictionary<string, object> { { "TrnId", trnId } });
			// Notes are ordered newest first by DateCreated.
			var result = transNoteRepository.GetAllForTrnId(trnId).OrderByDescending(t => t.DateCreated);
			return result;
		}
		/// <summary>
		/// The caller must pass the complete note list for the transaction, including unchanged
		/// notes. Any stored note whose TrnNoteId is missing from the list is deleted, so an empty
		/// collection removes every note.
		/// </summary>
		public void SaveNotesForTransaction(long trnId, IEnumerable<TransNote> transNotes) {
			// The input is turned into an array once, unless it already is one, so that the three
			// passes below do not enumerate the caller's sequence again.
			var notes = transNotes as TransNote[] ?? transNotes.ToArray();
			// The stored notes are requested before the transaction opens. The sorted sequence is
			// enumerated later, in the delete loop.
			var allNotesForTransaction = GetAllNotesForTransaction(trnId);
			// Only the note repository is registered here, because every step in this transaction
			// goes through it.
			unitOfWork.AddRepository(transNoteRepository);
			unitOfWork.DoTransaction(() => {
				foreach (var note in notes) {
					// New notes are inserted first and edited notes updated second; the Action
					// flag decides which loop handles a note.
					if (note.Action == TransactionAction.New) {
						transNoteRepository.Insert(note);
					}
				}
				// Notes whose Action is neither New nor Edit are not written. Their TrnNoteId
				// still counts in the delete check, however, so a stored note is kept as long as
				// it is in the list. For example, with stored ids 5, 6 and 7 and a list holding 5
				// (Edit) and 6 (other action), note 5 is updated, note 6 is kept and note 7 is
				// deleted.
				foreach (var editedNote in notes.Where(t=>t.Action == TransactionAction.Edit)) {
					transNoteRepository.Update(editedNote);
				}
				// A note passed with Action New and a TrnNoteId that matches no stored row is not
				// matched here. Only stored rows that are absent from the list are deleted.
				foreach (var transNote in allNotesForTransaction) {
					// Each stored note is compared against the whole list, so the work grows as
					// stored notes times passed notes.
					if (notes.All(t => t.TrnNoteId != transNote.TrnNoteId)) {
						transNoteRepository.Delete(transNote.TrnNoteId);
					}
				}

			});
		}
		/// <summary>
		/// Uses the same barcode filter and newest-DateBorrowed-first ordering as
		/// GetTransForBarcode. It builds an explicit parameter array instead of passing a single
		/// parameter.
		/// </summary>
		public IEnumerable<TransView> GetAllTransViewForBarcode(string barcode) {
			CreateLoggingContext(new Dictionary<string, object> { { "barcode", barcode } });
			var filter = " bc.cdtnum = @barcode ";
			var parameters = new IDbDataParameter[]{new DbParameter("barcode", barcode)};
			var result = transViewRepository.GetAll(filter, parameters).OrderByDescending(t => t.DateBorrowed);
			return result;
		}

	}
}
