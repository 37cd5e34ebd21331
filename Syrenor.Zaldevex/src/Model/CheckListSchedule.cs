/*
 * Holds one scheduled occurrence of a check list task, linked by task id, with a due date, a
 * completion flag and actioning details.
 */
using System;

namespace Syrenor.Zaldevex.Model
{
    public class CheckListSchedule
    {
        public CheckListSchedule()
        {
        }

        public Int64 CheckListScheduleId { get; set; }

        public Int64 CheckListTaskId { get; set; }

        public DateTime DueDate { get; set; }

        public Boolean Completed { get; set; }

        /// <summary>
        /// DateTime is non-nullable, so if it is never set it reads as DateTime.MinValue.
        /// </summary>
        public DateTime ActionedDate { get; set; }

        public string ActionedBy { get; set; }
    }
}
