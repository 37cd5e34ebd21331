/*
 * Builds a one-line summary of report search criteria by appending labelled values to a single
 * string, which ToString prefixes and returns.
 */
using System;


namespace Syrenor.Lib.Common.ReportUtils
{
    public class ReportCriteriaBuilder
    {
        string _criteria;

        public ReportCriteriaBuilder()
        {
            this._criteria = string.Empty;
        }

        /// <summary>
        /// Adds the separator before every entry except the first, and makes the label end in
        /// exactly one colon, so "Name" and "Name:" both become "Name:".
        /// </summary>
        private void formatLabel(ref string label)
        {
            if (!(string.IsNullOrEmpty(this._criteria)))
                this._criteria += ";  ";

            label = label.Trim();
            if (!label.EndsWith(":"))
                label += ":";
        }

        public void AddDate(string label, System.DateTime? theDate, string nullText = "", string format = "d")
        {
            formatLabel(ref label);

            this._criteria += string.Format(" {0} ", label);
            // A default DateTime counts as empty, just like null, and is written as nullText.
            if (theDate == default(DateTime) || theDate == null)
                this._criteria += nullText;
            else
                this._criteria += string.Format("{0:" + format + "} ", theDate);
        }

        public void AddString(string label, string theString, string nullText = "")
        {
            formatLabel(ref label);

            this._criteria += string.Format(" {0} ", label);
            if (string.IsNullOrEmpty(theString))
                this._criteria += nullText;
            else
                this._criteria += theString;
        }

        public void AddInt32(string label, int? theInt32, string nullText = "", string format = "")
        {
            formatLabel(ref label);

            this._criteria += string.Format(" {0} ", label);
            if (theInt32 == null)
                this._criteria += nullText;
            else
                this._criteria += string.Format("{0:" + format + "} ", theInt32);
        }

        public override string ToString()
        {
            // Example: AddString("Name", "Bob") followed by AddString("City", "") gives "Search
            // Criteria:  Name: Bob;   City: ".
            return "Search Criteria: " + (string.IsNullOrEmpty(this._criteria) ? "[not selected]" : this._criteria);
        }
    }
}
