/*
 * Extends CheckListTask with the date and user of the most recent action. The new values are kept
 * in their own fields, apart from the inherited ActionedDate and ActionedBy.
 */
namespace Syrenor.Zaldevex.Model
{
    using System;
    using System.Diagnostics;

    public class CheckListTaskViewModel : CheckListTask
    {
        /// <summary>
        /// Both fields are null on a new instance, and nothing here copies them from the base task.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime? lastActionedDate;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string lastActionedBy;

        public CheckListTaskViewModel()
        {
        }

        public DateTime? LastActionedDate
        {
            get
            {
                return this.lastActionedDate;
            }
            set
            {
                this.lastActionedDate = value;
            }
        }

        public string LastActionedBy
        {
            get
            {
                return this.lastActionedBy;
            }
            set
            {
                this.lastActionedBy = value;
            }
        }
    }
}
