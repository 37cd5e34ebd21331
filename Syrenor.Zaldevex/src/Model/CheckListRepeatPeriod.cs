/*
 * Describes one repeat period as a mutable record: a code and description, a count of days, a
 * count of months, an optional sort position, a deleted flag and audit fields. The class only
 * stores these values. Nothing in it adds DaysToAdd or MonthsToAdd to a date, and nothing checks
 * their sign or size. Each property passes its backing field straight through.
 */
namespace Syrenor.Zaldevex.Model
{
    using System;
    using System.Diagnostics;

    public class CheckListRepeatPeriod
    {
        /// <summary>
        /// A fixed code exposed as a const, so it can be read without an instance. Being const, its
        /// value is compiled into any assembly that references it, and those assemblies must be
        /// rebuilt if it changes.
        /// </summary>
        public const string RepeatPeriodNone = "NONE";
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string repeatPeriodCode;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string description;
        /// <summary>
        /// Plain ints with no range check, so zero and negative values are stored as given. Both
        /// default to 0 on a new instance.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int daysToAdd;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int monthsToAdd;
        /// <summary>
        /// Nullable, so a period can have no sort position. It then reads as null rather than 0.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private short? sortOrder;
        /// <summary>
        /// Only a flag. Setting it to true removes or changes nothing else in this object.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool deletedInd;
        /// <summary>
        /// The creation date is non-nullable and reads as DateTime.MinValue until set. The update
        /// date and user below are nullable or empty, so a record that was never updated can be
        /// told apart.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime dateCreated;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string createdBy;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime? lastUpdated;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string updatedBy;

        public CheckListRepeatPeriod()
        {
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

        public int DaysToAdd
        {
            get
            {
                return this.daysToAdd;
            }
            set
            {
                this.daysToAdd = value;
            }
        }

        public int MonthsToAdd
        {
            get
            {
                return this.monthsToAdd;
            }
            set
            {
                this.monthsToAdd = value;
            }
        }

        public short? SortOrder
        {
            get
            {
                return this.sortOrder;
            }
            set
            {
                this.sortOrder = value;
            }
        }

        public bool DeletedInd
        {
            get
            {
                return this.deletedInd;
            }
            set
            {
                this.deletedInd = value;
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
    }
}
