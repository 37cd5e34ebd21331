/*
 * Holds one checklist task as a mutable record. It stores a numeric id, a description, a form name
 * and role, a repeat period code, two bool flags, due and actioned dates, the user who actioned
 * it, an optional id of another task, audit fields and a key value. Every property is a straight
 * pass-through to a private field. A subclass therefore reaches these values only through the
 * properties. No property updates another, so related values, such as Complete and ActionedDate,
 * stay consistent only if callers set them together.
 */
namespace Syrenor.Zaldevex.Model
{
    using System;
    using System.Diagnostics;

    public class CheckListTask
    {
        /// <summary>
        /// A long that defaults to 0 on a new instance, so 0 is what an id reads as before one is
        /// assigned.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private long checkListTaskId;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string description;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string formName;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string role;
        /// <summary>
        /// Held as a plain string with the same name as CheckListRepeatPeriod.RepeatPeriodCode.
        /// Nothing in this class looks up or validates the matching period.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string repeatPeriodCode;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool gdpr;
        /// <summary>
        /// Stored independently of ActionedDate and ActionedBy. Setting Complete to true does not
        /// fill them, and clearing it does not reset them.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool complete;
        /// <summary>
        /// Both dates are nullable, so a task with no due date or no action yet reads as null
        /// rather than DateTime.MinValue.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime? dueDate;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime? actionedDate;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string actionedBy;
        /// <summary>
        /// Nullable long: null means no other task id is recorded. Unlike CheckListTaskId, there is
        /// no default of 0.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private long? originalTaskId;
        /// <summary>
        /// Non-nullable, so it reads as DateTime.MinValue until set, while LastUpdated below stays
        /// null until set.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime dateCreated;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string createdBy;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime? lastUpdated;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string updatedBy;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string keyValue;

        public CheckListTask()
        {
        }

        public long CheckListTaskId
        {
            get
            {
                return this.checkListTaskId;
            }
            set
            {
                this.checkListTaskId = value;
            }
        }

        public string Description
        {
            get
            {
                return this.description;
            }
            set
            {
                this.description = value;
            }
        }

        public string FormName
        {
            get
            {
                return this.formName;
            }
            set
            {
                this.formName = value;
            }
        }

        public string Role
        {
            get
            {
                return this.role;
            }
            set
            {
                this.role = value;
            }
        }

        public string RepeatPeriodCode
        {
            get
            {
                return this.repeatPeriodCode;
            }
            set
            {
                this.repeatPeriodCode = value;
            }
        }

        public bool Gdpr
        {
            get
            {
                return this.gdpr;
            }
            set
            {
                this.gdpr = value;
            }
        }

        public bool Complete
        {
            get
            {
                return this.complete;
            }
            set
            {
                this.complete = value;
            }
        }

        public DateTime? DueDate
        {
            get
            {
                return this.dueDate;
            }
            set
            {
                this.dueDate = value;
            }
        }

        public DateTime? ActionedDate
        {
            get
            {
                return this.actionedDate;
            }
            set
            {
                this.actionedDate = value;
            }
        }

        public string ActionedBy
        {
            get
            {
                return this.actionedBy;
            }
            set
            {
                this.actionedBy = value;
            }
        }

        public long? OriginalTaskId
        {
            get
            {
                return this.originalTaskId;
            }
            set
            {
                this.originalTaskId = value;
            }
        }

        public DateTime DateCreated
        {
            get
            {
                return this.dateCreated;
            }
            set
            {
                this.dateCreated = value;
            }
        }

        public string CreatedBy
        {
            get
            {
                return this.createdBy;
            }
            set
            {
                this.createdBy = value;
            }
        }

        public DateTime? LastUpdated
        {
            get
            {
                return this.lastUpdated;
            }
            set
            {
                this.lastUpdated = value;
            }
        }

        public string UpdatedBy
        {
            get
            {
                return this.updatedBy;
            }
            set
            {
                this.updatedBy = value;
            }
        }

        public string KeyValue
        {
            get
            {
                return this.keyValue;
            }
            set
            {
                this.keyValue = value;
            }
        }
    }
}
