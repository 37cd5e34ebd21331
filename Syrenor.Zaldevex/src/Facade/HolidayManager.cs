/*
 * Reads holidays straight from the holiday repository and writes them through the unit of work.
 * Each write is paired with an activity history entry that carries the user name from UserHelper.
 * Every public method except GetAll records its argument in the logging context first, and reads
 * pass the repository result back unchanged.
 */
namespace Syrenor.Zaldevex.Facade
{
    using System;
    using System.Collections.Generic;
    using Common.Helpers;
    using Interfaces.Data;
    using Interfaces.Facade;
    using Interfaces.Logic;
    using Model;

    /// <summary>
    /// Holiday changes write an activity history row in the same transaction, naming the insert,
    /// update or delete.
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

            // The transaction callback writes the new key into this captured local. That is why it
            // is declared before DoTransaction and returned after it.
            var newId = 0L;
            _unitOfWork.DoTransaction(() =>
            {
                newId = _holidayRepository.Insert(holiday);

                // Both history type arguments are Holidays, and the detail is the new key as text.
                // The final false and the current user name go to AddActivityHistory as they are.
                _activityHistoryLogic.AddActivityHistory(DateTime.Now, ActivityHistoryType.Holidays, ActivityHistoryType.Holidays, "Insert", newId.ToString(), false, UserHelper.GetUserName());
            });
            
            return newId;
        }

        public void Update(Holiday holiday)
        {
            CreateLoggingContext(nameof(holiday), holiday);
            
            _unitOfWork.DoTransaction(() =>
            {
                _holidayRepository.Update(holiday);
                
                // The history entry uses the incoming HolidayId, so the caller must have set it on
                // the object passed in.
                _activityHistoryLogic.AddActivityHistory(DateTime.Now, ActivityHistoryType.Holidays, ActivityHistoryType.Holidays, "Update", holiday.HolidayId.ToString(), false, UserHelper.GetUserName());
            });
        }

        public bool CanDelete(long holidayId, out string message)
        {
            CreateLoggingContext(nameof(holidayId), holidayId);

            // No rule is checked here: every id gets true with an empty message.
            message = string.Empty;
            
            return true;
        }

        public void Delete(long holidayId)
        {
            CreateLoggingContext(nameof(holidayId), holidayId);
            
            _unitOfWork.DoTransaction(() =>
            {
                _holidayRepository.Delete(holidayId);
                _activityHistoryLogic.AddActivityHistory(DateTime.Now, ActivityHistoryType.Holidays, ActivityHistoryType.Holidays, "Delete", holidayId.ToString(), false, UserHelper.GetUserName());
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
