/*
 * Applies one day offset to the borrowed, due, returned and lost dates of every transaction, sized
 * so the newest borrow date ends up close to the current day. It then writes the time of the
 * change through RegistryHelper. The three date updates run inside one DoTransaction call, after
 * the transaction repository has been registered with the unit of work.
 */
namespace Syrenor.Zaldevex.Facade
{
    using System;
    using Common.Helpers;
    using Interfaces.Data;
    using Interfaces.Facade;

    public class DemoDataManager : IDemoDataManager
    {
        private readonly ITransRepository _transRepository;
        private readonly IUnitOfWork _unitOfWork;
        private readonly ISysConfigRepository _sysConfigRepository;

        public DemoDataManager(ITransRepository transRepository, IUnitOfWork unitOfWork, ISysConfigRepository sysConfigRepository)
        {
            _transRepository = transRepository;
            _unitOfWork = unitOfWork;
            _sysConfigRepository = sysConfigRepository;
        }

        public void UpdateDemoDates(DateTime date)
        {
            _unitOfWork.AddRepository(_transRepository);

            // When there is no borrow date on record, the method returns before any update or
            // registry write.
            var maxDate = _transRepository.GetDateBorrowedMax();
            if (maxDate == null)
                return;
            
            var today = DateTime.UtcNow;
            today = today.Date;

            // Today is taken at midnight UTC, and the cast drops fractional days. A latest borrow
            // ten days ago at 15:00 gives 9.375, so 9, and the offset passed on below is then 7.
            var numberOfDays = (int) today.Subtract(maxDate.Value).TotalDays;

            var daysToAdd = numberOfDays - 2;
            _unitOfWork.DoTransaction(() =>
            {
                _transRepository.UpdateDateBorrowedAndDueDatesAllRecords(daysToAdd);
                _transRepository.UpdateDatesReturnedAllRecords(daysToAdd);
                _transRepository.UpdateDatesLostAllRecords(daysToAdd);
            });

            // Record the update time in the registry
            const string key = "DemoData_Update_Date";
            RegistryHelper.WriteKey(key, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));
        }
    }
}
