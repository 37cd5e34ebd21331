/*
 * Pairs a class code and description with an integer count as a mutable record. One computed
 * property picks the text to show for the class.
 */
namespace Syrenor.Zaldevex.Model
{
    using System.Diagnostics;

    public class ClassTotals
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string clsCode;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string description;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int totalCount;

        public ClassTotals()
        {
        }

        public string ClsCode
        {
            get
            {
                return this.clsCode;
            }
            set
            {
                this.clsCode = value;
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

        /// <summary>
        /// Reads through the Description property, not the field. It returns ClsCode when
        /// Description is null or empty, otherwise Description. For example, Description "" with
        /// ClsCode "F" gives "F". If both are null, the result is null.
        /// </summary>
        public string ClsOrDescription
        {
            get
            {
                return ((this.Description == null) || (this.Description.Length <= 0)) ? this.ClsCode : this.Description;
            }
        }

        public int TotalCount
        {
            get
            {
                return this.totalCount;
            }
            set
            {
                this.totalCount = value;
            }
        }
    }
}
