/*
 * Declares storage operations for check list schedules: read all, read those for one task id, read
 * one by its own id, insert, update and delete.
 */
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Data
{
    public interface ICheckListScheduleRepository : IRepository
    {
        IEnumerable<CheckListSchedule> GetAll();

        IEnumerable<CheckListSchedule> GetAllForTask(long checkListTaskId);

        CheckListSchedule Get(long checkListScheduleId);

        void Insert(CheckListSchedule task);

        void Update(CheckListSchedule task);

        void Delete(long checkListTaskId);
    }
}
