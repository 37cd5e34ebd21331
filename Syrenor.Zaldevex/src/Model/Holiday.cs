/*
 * Stores one holiday as a mutable record: an id, a description, a from date and a to date, a
 * before/after string and audit fields. Every property is a straight pass-through to its field.
 * Nothing here checks the dates against each other or validates the strings, so any range rules
 * are left to callers.
 */
namespace Syrenor.Zaldevex.Model
{
    using System;
    using System.Diagnostics;

    public class Holiday
    {
        /// <summary>
        /// A long that reads as 0 on a new instance until an id is assigned.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private long holidayId;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string description;
        /// <summary>
        /// Both range dates are non-nullable and read as DateTime.MinValue until set. The pair is
        /// not ordered or validated, so DateFrom can be later than DateTo.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime dateFrom;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime dateTo;
        /// <summary>
        /// A free string: no set of allowed values is enforced here, and an unset value is null.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string beforeAfter;
        /// <summary>
        /// Unlike the range dates, both audit dates are nullable, so an unset creation or update
        /// date reads as null rather than DateTime.MinValue.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime? dateCreated;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string createdBy;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime? lastUpdated;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string updatedBy;

        public Holiday()
        {
        }

        public long HolidayId
        {
            get
            {
                return this.holidayId;
            }
            set
            {
                this.holidayId = value;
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

        public DateTime DateFrom
        {
            get
            {
                return this.dateFrom;
            }
            set
            {
                this.dateFrom = value;
            }
        }

        public DateTime DateTo
        {
            get
            {
                return this.dateTo;
            }
            set
            {
                this.dateTo = value;
            }
        }

        public string BeforeAfter
        {
            get
            {
                return this.beforeAfter;
            }
            set
            {
                this.beforeAfter = value;
            }
        }

        public DateTime? DateCreated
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
    }
}
