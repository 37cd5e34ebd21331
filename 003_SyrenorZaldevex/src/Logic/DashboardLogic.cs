using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Interfaces.Logic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Logic
{
    /// <summary>
    /// Builds the dashboard lists of late and probably lost loans from the "loan" location of the
    /// transaction view.
    /// </summary>
    public class DashboardLogic : IDashboardLogic
    {
        private readonly IUnitOfWork _unitOfWork;
        private readonly ITransViewRepository _transViewRepository;
        private readonly ITransNoteRepository _transNoteRepository;
        public DashboardLogic(IUnitOfWork unitOfWork, ITransViewRepository transViewRepository, ITransNoteRepository transNoteRepository)
        {
            _unitOfWork = unitOfWork;
            _transViewRepository = transViewRepository;
            _transNoteRepository = transNoteRepository;
        }

        /// <summary>
        /// Combines two queries into one list: loans that fell due within the last day, then loans
        /// due at least two days ago, ordered by DaysLate.
        /// </summary>
        public IEnumerable<TransViewLate> GetLateBooks()
        {

            // Both repositories are registered so the reads inside DoTransaction run under this
            // unit of work.
            _unitOfWork.AddRepository(_transViewRepository);
            _unitOfWork.AddRepository(_transNoteRepository);
            var returnVal = new List<TransViewLate>();

            _unitOfWork.DoTransaction(() =>
            {
                var transNotesThisWeek = _transNoteRepository.GetAll().Where(x =>
                        x.NoteDate.AddDays(7) > DateTime.Now);

                // This window runs from one day before the database clock up to the current local
                // time. Rows here are taken as they are, with no classification or EQ/AV filter.
                returnVal.AddRange(_transViewRepository.GetFromLocationWithClause("loan", "ReturnDueDateTime <= @ReturnDueDateTime AND ReturnDueDateTime >= (getDate() - 1)", new DbParameter("ReturnDueDateTime", DateTime.Now)).Select(x => new TransViewLate()
                {
                    TransCode = x.TransCode,
                    Barcode = x.Barcode,
                    Isbn = x.Isbn,
                    Type = x.Type,
                    JobReference = x.JobReference,
                    LocnCode = x.LocnCode,
                    StockCode = x.StockCode,
                    IssueBy = x.IssueBy,
                    IssueDate = x.IssueDate,
                    ExtensionsAllowed = x.ExtensionsAllowed,
                    ExtensionCount = x.ExtensionCount,
                    IssueLibraryCode = x.IssueLibraryCode,
                    Typereq = x.Typereq,
                    VarianceCheck = x.VarianceCheck,
                    LibraryCode = x.LibraryCode,
                    PersonId = x.PersonId,
                    ReturnDueDateTime = x.ReturnDueDateTime,
                    NoticeCount = x.NoticeCount,
                    SpecialFee = x.SpecialFee,
                    TransDate = x.TransDate,
                    Charges = x.Charges,
                    Title = x.Title,
                    Susidised = x.Susidised,
                    Name = x.Name,
                    DaysLate = (int)Math.Floor((DateTime.Now - x.ReturnDueDateTime).TotalDays)
                }));

                // The cutoff is two days before now, so this query returns only loans at least two
                // days overdue. Rows are appended after the first query's rows.
                foreach (var baseTransView in _transViewRepository.GetFromLocationWithOrderBy("loan", "ReturnDueDateTime <= @ReturnDueDateTime", "DaysLate ASC", new DbParameter("ReturnDueDateTime", DateTime.Now.AddDays(-2))))
                {
                    // Loans whose class code has no classification type are left out of the list.
                    if (BookLogic.GetClassificationType(baseTransView.ClassCode) == ClassificationType.None)
                        continue;

                    var transViewLate = new TransViewLate()
                    {
                        TransCode = baseTransView.TransCode,
                        Barcode = baseTransView.Barcode,
                        Isbn = baseTransView.Isbn,
                        Type = baseTransView.Type,
                        JobReference = baseTransView.JobReference,
                        LocnCode = baseTransView.LocnCode,
                        StockCode = baseTransView.StockCode,
                        IssueBy = baseTransView.IssueBy,
                        IssueDate = baseTransView.IssueDate,
                        ExtensionsAllowed = baseTransView.ExtensionsAllowed,
                        ExtensionCount = baseTransView.ExtensionCount,
                        IssueLibraryCode = baseTransView.IssueLibraryCode,
                        Typereq = baseTransView.Typereq,
                        VarianceCheck = baseTransView.VarianceCheck,
                        LibraryCode = baseTransView.LibraryCode,
                        PersonId = baseTransView.PersonId,
                        ReturnDueDateTime = baseTransView.ReturnDueDateTime,
                        NoticeCount = baseTransView.NoticeCount,
                        SpecialFee = baseTransView.SpecialFee,
                        TransDate = baseTransView.TransDate,
                        Charges = baseTransView.Charges,
                        Title = baseTransView.Title,
                        Susidised = baseTransView.Susidised,
                        Name = baseTransView.Name,
                        DaysLate = (int)Math.Floor((DateTime.Now - baseTransView.ReturnDueDateTime).TotalDays)

                    };

                    //if type is eq or av, skip it.

                    if(transViewLate.Type == TransType.EQ || transViewLate.Type == TransType.AV)
                        continue;
                    
                    // DaysLate is the whole number of days since the due time, rounded down. For
                    // example, a loan due 3.6 days ago gives 3.
                    returnVal.Add(transViewLate);
                }

            });

            return returnVal;
        }

        /// <summary>
        /// Lists loans whose return date is at least 30 days past, treating them as probably lost.
        /// </summary>
        public IEnumerable<TransViewLost> GetLostBooks()
        {

            _unitOfWork.AddRepository(_transViewRepository);
            _unitOfWork.AddRepository(_transNoteRepository);
            var returnVal = new List<TransViewLost>();

            _unitOfWork.DoTransaction(() =>
            {
                var transNotesThisWeek = _transNoteRepository.GetAll().Where(x =>
                        x.NoteDate.AddDays(7) > DateTime.Now);

                // The cutoff is thirty days before now, so a loan due 29 days ago is not listed
                // yet.
                foreach (var baseTransView in _transViewRepository.GetFromLocationWithClause("loan", "ReturnDueDateTime <= @ReturnDueDateTime", new DbParameter("ReturnDueDateTime", DateTime.Now.AddDays(-30))))
                {
                    // As with late books, loans with no classification type and EQ/AV loans are
                    // skipped.
                    if (BookLogic.GetClassificationType(baseTransView.ClassCode) == ClassificationType.None)
                        continue;

                    var transViewLost = new TransViewLost()
                    {
                        TransCode = baseTransView.TransCode,
                        Barcode = baseTransView.Barcode,
                        Isbn = baseTransView.Isbn,
                        Type = baseTransView.Type,
                        JobReference = baseTransView.JobReference,
                        LocnCode = baseTransView.LocnCode,
                        StockCode = baseTransView.StockCode,
                        IssueBy = baseTransView.IssueBy,
                        IssueDate = baseTransView.IssueDate,
                        ExtensionsAllowed = baseTransView.ExtensionsAllowed,
                        ExtensionCount = baseTransView.ExtensionCount,
                        IssueLibraryCode = baseTransView.IssueLibraryCode,
                        Typereq = baseTransView.Typereq,
                        VarianceCheck = baseTransView.VarianceCheck,
                        LibraryCode = baseTransView.LibraryCode,
                        PersonId = baseTransView.PersonId,
                        ReturnDueDateTime = baseTransView.ReturnDueDateTime,
                        NoticeCount = baseTransView.NoticeCount,
                        SpecialFee = baseTransView.SpecialFee,
                        TransDate = baseTransView.TransDate,
                        Charges = baseTransView.Charges,
                        Title = baseTransView.Title,
                        Susidised = baseTransView.Susidised,
                        Name = baseTransView.Name,
                        DaysLost = (int)Math.Floor((DateTime.Now - baseTransView.ReturnDueDateTime).TotalDays)

                    };

                    //if type is eq or av, skip it.

                    if (transViewLost.Type == TransType.EQ || transViewLost.Type == TransType.AV)
                        continue;

                    // DaysLost is rounded down the same way as DaysLate, so an item due 45.9 days
                    // ago shows 45.
                    returnVal.Add(transViewLost);
                }

            });

            return returnVal;
        }
    }
}
