/*
 * Handles borrower fee payments: lookups by person, class or library, an existence check, updates,
 * deletions and inserts for lost-book and library-fee payments. Reads either call
 * borrowerFeePaidRepository with a HardcodedSql where-clause and named DbParameters, or hand off
 * to borrowerFeePaidLogic. Each write first reads any configuration it needs from configManager.
 * It then registers the repositories it touches with unitOfWork and runs one borrowerFeePaidLogic
 * call inside DoTransaction. Inserts capture the returned id through the closure. Every public
 * method except GetAll first opens a logging context with its key input.
 */
using System.Collections.Generic;
using System.Data;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Interfaces.Facade;
using Syrenor.Zaldevex.Interfaces.Logic;
using Syrenor.Zaldevex.Model;
using Syrenor.Lib.Common.Logging.Constants;

namespace Syrenor.Zaldevex.Facade
{
    public class BorrowerFeePaidManager : BaseManager, IBorrowerFeePaidManager
    {
        private readonly IBorrowerFeePaidRepository borrowerFeePaidRepository;
        private readonly IUnitOfWork unitOfWork;
        private readonly IConfigManager configManager;
        private readonly IClassBorrowerLogic classBorrowerLogic;
        private readonly IActivityHistoryLogic activityHistoryLogic;
        private readonly IBorrowerFeePaidLogic borrowerFeePaidLogic;
        private readonly IBorrowerRepository borrowerRepository;

        public BorrowerFeePaidManager(IBorrowerFeePaidRepository borrowerFeePaidRepository, IUnitOfWork unitOfWork, IConfigManager configManager,
            IClassBorrowerLogic classBorrowerLogic, IActivityHistoryLogic activityHistoryLogic, IBorrowerFeePaidLogic borrowerFeePaidLogic, IBorrowerRepository borrowerRepository)
        {
            this.borrowerFeePaidRepository = borrowerFeePaidRepository;
            this.unitOfWork = unitOfWork;
            this.configManager = configManager;
            this.classBorrowerLogic = classBorrowerLogic;
            this.activityHistoryLogic = activityHistoryLogic;
            this.borrowerFeePaidLogic = borrowerFeePaidLogic;
            this.borrowerRepository = borrowerRepository;
        }

        public IEnumerable<BorrowerFeePaidViewModel> GetAll()
        {
            var borrowerFeesPaidViewModels = borrowerFeePaidRepository.GetAll(string.Empty);
            return borrowerFeesPaidViewModels;
        }

        public bool PersonHasPaidFee(long personId)
        {
            CreateLoggingContext(LogKeys.PersonId, personId);
            var personHasPaidFee = borrowerFeePaidLogic.PersonHasPaidFee(personId);
            return personHasPaidFee;
        }
        
        public IEnumerable<BorrowerFeePaidViewModel> GetForPersonId(long personId)
        {
            CreateLoggingContext(LogKeys.PersonId, personId);
            var borrowerFeePaidViewModels = borrowerFeePaidLogic.GetForPersonId(personId);
            return borrowerFeePaidViewModels;
        }

        public IEnumerable<BorrowerFeePaidViewModel> GetLostButPaidForForPersonId(long personId)
        {
            CreateLoggingContext(LogKeys.PersonId, personId);
            // Restricts the results to one person and to the payment type given by
            // LostButPaidForActivePersonParam_PaymentType_LibBooks.
            var borrowerFeePaidViewModel = borrowerFeePaidRepository.GetAll(HardcodedSql.LostButPaidForActivePerson,
                                                       new DbParameter(HardcodedSql.LostButPaidForActivePersonParam_PersonId, personId),
                                                       new DbParameter(HardcodedSql.LostButPaidForActivePersonParam_PaymentType, HardcodedSql.LostButPaidForActivePersonParam_PaymentType_LibBooks));
            return borrowerFeePaidViewModel;
        }
        
        public IEnumerable<BorrowerFeePaidViewModel> GetLostButPaidForForClass(string clsCode)
        {
            CreateLoggingContext(LogKeys.ClsCode, clsCode);
            // Applies the same payment-type filter as the per-person query, reusing its parameter
            // name, with the class code in place of the person id.
            var borrowerFeePaidViewModel = borrowerFeePaidRepository.GetAll(HardcodedSql.LostButPaidForForClass,
                                                       new DbParameter(HardcodedSql.LostButPaidForForClassParam_ClsCode, clsCode),
                                                       new DbParameter(HardcodedSql.LostButPaidForActivePersonParam_PaymentType, HardcodedSql.LostButPaidForActivePersonParam_PaymentType_LibBooks));
            return borrowerFeePaidViewModel;
        }

        public IEnumerable<BorrowerFeePaidViewModel> GetLostButPaidFor(string libraryCode, string clsCode)
        {
            
            CreateLoggingContext(new Dictionary<string, object>{{LogKeys.LibraryCode, libraryCode}, {LogKeys.ClsCode, clsCode}});
            // The payment-type parameter is always included, whichever optional filters are added
            // below.
            var parameters = new List<IDbDataParameter>{new DbParameter(HardcodedSql.LostButPaidForActivePersonParam_PaymentType, HardcodedSql.LostButPaidForActivePersonParam_PaymentType_LibBooks)};
            var whereClause = HardcodedSql.LostButPaidForGeneric;
            // Each optional filter is appended only when its code is non-empty, joined to the
            // existing clause with HardcodedSql_SqlLiteOr. Example: when LostButPaidForGeneric is
            // non-empty, libraryCode is "L1" and clsCode is empty, the clause becomes
            // LostButPaidForGeneric + HardcodedSql_SqlLiteOr + LostButPaidForGeneric_Libcode, with
            // two parameters.
            if (!string.IsNullOrEmpty(libraryCode))
            {
                if (!string.IsNullOrEmpty(whereClause))
                    whereClause += HardcodedSql.HardcodedSql_SqlLiteOr;
                whereClause += HardcodedSql.LostButPaidForGeneric_Libcode;
                parameters.Add(new DbParameter(HardcodedSql.LostButPaidForGeneric_LibraryCode, libraryCode));
            }
            // With both codes empty, the query runs on LostButPaidForGeneric alone and binds only
            // the payment-type parameter.
            if (!string.IsNullOrEmpty(clsCode))
            {
                if (!string.IsNullOrEmpty(whereClause))
                    whereClause += HardcodedSql.HardcodedSql_SqlLiteOr;
                whereClause += HardcodedSql.LostButPaidForGeneric_Clscode;
                parameters.Add(new DbParameter(HardcodedSql.LostButPaidForForClassParam_ClsCode, clsCode));
            }
            var borrowerFeePaidViewModel = borrowerFeePaidRepository.GetAll(whereClause,  parameters.ToArray());
            return borrowerFeePaidViewModel;
        }

        public bool Exists(long borrowerFeePaidId)
        {
            CreateLoggingContext(LogKeys.BorrowerFeePaidId, borrowerFeePaidId);
            // The parameter is named by the logging key LogKeys.BorrowerFeePaidId, so the SQL in
            // FeesPaidWhereBorrowerFeesPaidIdAsParam must refer to a parameter of that name.
            var exists = borrowerFeePaidRepository.Exists(HardcodedSql.FeesPaidWhereBorrowerFeesPaidIdAsParam, new DbParameter(LogKeys.BorrowerFeePaidId, borrowerFeePaidId));
            return exists;
        }
        
        public void Update(BorrowerFeePaid borrowerFeePaid)
        {
            CreateLoggingContext(LogKeys.BorrowerFeePaidId, borrowerFeePaid.BorrowerFeePaidId);
            unitOfWork.AddRepository(borrowerFeePaidRepository);
            // All update rules live in borrowerFeePaidLogic; only borrowerFeePaidRepository is
            // registered for this transaction.
            unitOfWork.DoTransaction(() => { borrowerFeePaidLogic.UpdateBorrowerFeesPaid(borrowerFeePaid); });
            
        }

        public void Delete(long borrowerFeePaidId)
        {
            CreateLoggingContext(LogKeys.BorrowerFeePaidId, borrowerFeePaidId);
            // Both settings are read before the transaction opens and passed to the delete logic
            // as plain flags.
            var pupilBarcodesInUse = configManager.PupilBarcodesInUse();
            var pupilFeesInUse = configManager.UseFeePayments();
            unitOfWork.AddRepository(borrowerFeePaidRepository);
            // borrowerRepository is registered alongside the fee repository, so both take part in
            // the same unit of work for this delete.
            unitOfWork.AddRepository(borrowerRepository);
            unitOfWork.DoTransaction(() => { borrowerFeePaidLogic.DeleteBorrowerFeesPaid(borrowerFeePaidId, pupilBarcodesInUse, pupilFeesInUse); });
        }
        
        public long InsertLostBooksPayment(BorrowerFeePaid borrowerFeePaid)
        {
            CreateLoggingContext(LogKeys.Model, borrowerFeePaid);
            var borrowerFeePaidId = 0L;
            unitOfWork.AddRepository(borrowerFeePaidRepository);
            // The id is set inside the closure and returned after the transaction. It is still 0
            // if the action never runs.
            unitOfWork.DoTransaction(() => { borrowerFeePaidId = borrowerFeePaidLogic.InsertLostBooksPayment(borrowerFeePaid); });
            return borrowerFeePaidId;
        }
        
        public long InsertLibraryFeePayment(BorrowerFeePaid borrowerFeePaid)
        {
            CreateLoggingContext(LogKeys.Model, borrowerFeePaid);
            // The barcode length and the DontIssueBarcodeUntilPaid setting are read before the
            // transaction and handed to the insert logic as arguments.
            var barcodeLength = configManager.GetUirLoginBarcodeLength();
            var dontIssueBarcodeUntilPaid = configManager.DontIssueBarcodeUntilPaid();
            var borrowerFeePaidId = 0L;
            unitOfWork.AddRepository(borrowerFeePaidRepository);
            unitOfWork.DoTransaction(() => { borrowerFeePaidId = borrowerFeePaidLogic.InsertLibraryFeePayment(borrowerFeePaid, dontIssueBarcodeUntilPaid, barcodeLength); });
            return borrowerFeePaidId;
        }
    }
}
