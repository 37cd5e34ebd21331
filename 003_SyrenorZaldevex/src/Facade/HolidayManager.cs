namespace Syrenor.Zaldevex.Facade
{
    using System;
    using System.Collections.Generic;
    using Interfaces.Data;
    using Interfaces.Facade;
    using Interfaces.Logic;
    using Model;

    /// <summary>
    /// Holiday changes write an activity history row in the same transaction, with 0, 1 and 2
    /// marking insert, update and delete.
    /// </summary>
    public class HolidayManager : BaseManager, IHolidayManager
    {
        private readonly IHolidayRepository _holidayRepository;
        private readonly IActivityHistoryLogic _activityHistoryLogic;
        private readonly IUnitOfWork _unitOfWork;

        public HolidayManager(IHolidayRepository holidayRepository, IActivityHistoryLogic activityHistoryLogic, IUnitOfWork unitOfWork)
        {
            _holidayRepository = holidayRepository;
            _activityHistoryLogic = activityHistoryLogic;
            _unitOfWork = unitOfWork;
        }

        public IEnumerable<Holiday> GetAll()
        {
            var result = _holidayRepository.GetAll();
            
            return result;
        }

        public Holiday Get(long holidayId)
        {
            CreateLoggingContext(nameof(holidayId), holidayId);
            
            var result = _holidayRepository.Get(holidayId);

            return result;
        }

        public long Insert(Holiday holiday)
        {
            CreateLoggingContext(nameof(holiday), holiday);

            var newId = 0L;
            // The new id is captured inside the transaction so the history row can refer to it.
            _unitOfWork.DoTransaction(() =>
            {
                newId = _holidayRepository.Insert(holiday);
                
                // The id is cast to int; ids above int.MaxValue would overflow.
                _activityHistoryLogic.Add(ActivityHistoryType.Holidays, (int)newId, 0);
            });
            
            return newId;
        }

        public void Update(Holiday holiday)
        {
            CreateLoggingContext(nameof(holiday), holiday);
            
            _unitOfWork.DoTransaction(() =>
            {
                _holidayRepository.Update(holiday);
                
                _activityHistoryLogic.Add(ActivityHistoryType.Holidays, (int)holiday.HolidayId, 1);
            });
        }

        /// <summary>
        /// Any holiday may be deleted; the message is always empty and the result always true.
        /// </summary>
        public bool CanDelete(long holidayId, out string message)
        {
            CreateLoggingContext(nameof(holidayId), holidayId);

            message = string.Empty;
            
            return true;
        }

        public void Delete(long holidayId)
        {
            CreateLoggingContext(nameof(holidayId), holidayId);
            
            _unitOfWork.DoTransaction(() =>
            {
                // Delete and its history row share a transaction, so a failed history write rolls
                // back the delete.
                _holidayRepository.Delete(holidayId);
                _activityHistoryLogic.Add(ActivityHistoryType.Holidays, (int)holidayId, 2);
            });
        }

        public Holiday GetForDate(DateTime date)
        {
            CreateLoggingContext(nameof(date), date);

            var result = _holidayRepository.GetForDate(date);
            
            return result;
        }
    }
}
