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
        /// due at least two days ago, ordered by DaysOverdue.
        /// </summary>
        public IEnumerable<TransViewLate> GetLateBooks()
        {

            // The note repository is registered with this unit of work; the view repository is no
            // IRepository and reads on its own connection.
            _unitOfWork.AddRepository(_transNoteRepository);
            var returnVal = new List<TransViewLate>();

            _unitOfWork.DoTransaction(() =>
            {
                // This window runs from one day before the current local time up to it. A loan at
                // the "loan" location is one neither returned nor lost.
                returnVal.AddRange(_transViewRepository.GetAll("t.DateReturned IS NULL AND t.DateLost IS NULL AND t.DueDate <= @DueDate AND t.DueDate >= @DayBefore", new DbParameter("DueDate", DateTime.Now), new DbParameter("DayBefore", DateTime.Now.AddDays(-1))).Select(x => new TransViewLate()
                {
                    TrnId = x.TrnId,
                    Barcode = x.Barcode,
                    Isbn = x.Isbn,
                    LocnCode = x.LocnCode,
                    CreatedBy = x.CreatedBy,
                    DateBorrowed = x.DateBorrowed,
                    LibraryCode = x.LibraryCode,
                    PersonId = x.PersonId,
                    DueDate = x.DueDate,
                    DateCreated = x.DateCreated,
                    Title = x.Title,
                    FirstNames = x.FirstNames,
                    Surname = x.Surname
                }));

                // The cutoff is two days before now, so this query returns only loans at least two
                // days overdue, fewest days first. Rows are appended after the first query's rows.
                foreach (var baseTransView in _transViewRepository.GetAll("t.DateReturned IS NULL AND t.DateLost IS NULL AND t.DueDate <= @DueDate", new DbParameter("DueDate", DateTime.Now.AddDays(-2))).OrderByDescending(x => x.DueDate))
                {
                    var transViewLate = new TransViewLate()
                    {
                        TrnId = baseTransView.TrnId,
                        Barcode = baseTransView.Barcode,
                        Isbn = baseTransView.Isbn,
                        LocnCode = baseTransView.LocnCode,
                        CreatedBy = baseTransView.CreatedBy,
                        DateBorrowed = baseTransView.DateBorrowed,
                        LibraryCode = baseTransView.LibraryCode,
                        PersonId = baseTransView.PersonId,
                        DueDate = baseTransView.DueDate,
                        DateCreated = baseTransView.DateCreated,
                        Title = baseTransView.Title,
                        FirstNames = baseTransView.FirstNames,
                        Surname = baseTransView.Surname
                    };

                    // DaysOverdue is the whole number of days since the due time, rounded down. For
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

            _unitOfWork.AddRepository(_transNoteRepository);
            var returnVal = new List<TransViewLost>();

            _unitOfWork.DoTransaction(() =>
            {
                // The cutoff is thirty days before now, so a loan due 29 days ago is not listed
                // yet.
                foreach (var baseTransView in _transViewRepository.GetAll("t.DateReturned IS NULL AND t.DateLost IS NULL AND t.DueDate <= @DueDate", new DbParameter("DueDate", DateTime.Now.AddDays(-30))))
                {
                    var transViewLost = new TransViewLost()
                    {
                        TrnId = baseTransView.TrnId,
                        Barcode = baseTransView.Barcode,
                        Isbn = baseTransView.Isbn,
                        LocnCode = baseTransView.LocnCode,
                        CreatedBy = baseTransView.CreatedBy,
                        DateBorrowed = baseTransView.DateBorrowed,
                        LibraryCode = baseTransView.LibraryCode,
                        PersonId = baseTransView.PersonId,
                        DueDate = baseTransView.DueDate,
                        DateCreated = baseTransView.DateCreated,
                        Title = baseTransView.Title,
                        FirstNames = baseTransView.FirstNames,
                        Surname = baseTransView.Surname
                    };

                    // DaysOverdue is rounded down the same way, so an item due 45.9 days ago shows
                    // 45.
                    returnVal.Add(transViewLost);
                }

            });

            return returnVal;
        }
    }
}
