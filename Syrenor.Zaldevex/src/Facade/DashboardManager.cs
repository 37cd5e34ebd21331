/*
 * Serves the dashboard's lists of loan transactions. Date-range and loan-state queries go straight
 * to the transaction view repository, and the late and lost lists come from the dashboard logic.
 * Each method returns the repository or logic result unchanged, and only the date-range query
 * records its arguments in the logging context first.
 */
namespace Syrenor.Zaldevex.Facade
{
    using System;
    using System.Collections.Generic;
    using Interfaces.Data;
    using Interfaces.Facade;
    using Interfaces.Logic;
    using Model;

    public class DashboardManager : BaseManager, IDashboardManager
    {
        private readonly ITransViewRepository _transViewRepository;
        private readonly IDashboardLogic _dashboardLogic;

        public DashboardManager(ITransViewRepository transViewRepository, IDashboardLogic dashboardLogic)
        {
            _transViewRepository = transViewRepository;
            _dashboardLogic = dashboardLogic;
        }

        public IEnumerable<TransView> GetAll()
        {
            // Passing DateTime.MinValue and DateTime.MaxValue as the bounds asks for the widest
            // possible range. Unlike GetAllForDates, this sets up no logging context.
            var result = _transViewRepository.GetForDates(DateTime.MinValue, DateTime.MaxValue);
            return result;
        }

        public IEnumerable<TransView> GetAllForDates(DateTime? fromDate, DateTime? toDate)
        {
            // Either bound may be null; both are logged before the query and passed to the
            // repository unchanged.
            CreateLoggingContext(nameof(fromDate), fromDate);
            CreateLoggingContext(nameof(toDate), toDate);
            
            var result = _transViewRepository.GetForDates(fromDate, toDate);
            
                return result;
        }

        public IEnumerable<TransView> GetBooksOutButNotOverdue()
        {
            var result = _transViewRepository.GetBooksOutButNotOverdue();
            return result;
        }
        
        public IEnumerable<TransView> GetBooksOverdue()
        {
            var result = _transViewRepository.GetBooksOverdue();
            return result;
        }

        public IEnumerable<TransViewLate> GetLateBooks()
        {
            var result = _dashboardLogic.GetLateBooks();
            return result;
        }

        public IEnumerable<TransViewLost> GetLostBooks()
        {
            var result = _dashboardLogic.GetLostBooks();
            return result;
        }
    }
}
