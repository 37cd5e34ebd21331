/*
 * Describes a colour band over a span of Dewey numbers and turns its From and To text into
 * integers so bands can be compared and measured. Both numeric properties go through DeweyToInt,
 * and DeweyNoRange subtracts one from the other. The view model adds two integer colour numbers to
 * the inherited fields.
 */
using System;
using System.Text;

namespace Syrenor.Zaldevex.Model
{
    public class BdDeweyColour
    {
        public int ColourId { get; set; }
        public string DeweyNoFrom { get; set; }
        public string DeweyNoTo { get; set; }
        public string Description { get; set; }
        public string ColourCode { get; set; }
        public string LabelColourCode { get; set; }
        public short? SortOrder { get; set; }
        public bool DeletedInd { get; set; }
        public DateTime? DateCreated { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? LastUpdated { get; set; }
        public string UpdatedBy { get; set; }

        public int DeweyNoFromNumeric
        {
            get
            {
                return DeweyToInt(DeweyNoFrom);
            }
        }

        public int DeweyNoToNumeric
        {
            get
            {
                return DeweyToInt(DeweyNoTo);
            }
        }

        public int DeweyNoRange
        {
            get
            {
                // This is negative when the From text converts to a larger number than the To
                // text.
                return this.DeweyNoToNumeric - this.DeweyNoFromNumeric;
            }
        }

        public override string ToString()
        {
            return string.Format("{0} {1} - {2} {3} / {4}", this.ColourId, this.DeweyNoFrom, this.DeweyNoTo, this.ColourCode, this.LabelColourCode);
        }

        /// <summary>
        /// Builds a number from the character codes before the first dot. The first code is
        /// weighted by 10 to the power of the string's length, and each later one by a power ten
        /// times smaller. For "500" that gives 53*1000 + 48*100 + 48*10 = 58280, and "12.5" becomes
        /// 49*100 + 50*10 = 5400.
        /// </summary>
        private int DeweyToInt(string tx)
        {
            string _t;
            int _if;
            int _v = 0;
            // A null input throws here. An empty or all-space input yields 0 because the loop
            // never runs.
            _t = tx.Trim();

            int _p = _t.IndexOf(".", StringComparison.Ordinal);

            if (_p != -1)
            {
                _t = _t.Substring(0, _p);
            }

            // ASCII encoding turns any non-ASCII character into '?' (code 63) before it is
            // weighted.
            var _a = System.Text.ASCIIEncoding.ASCII.GetBytes(_t);

            _if = _a.Length;
            int _len = _a.Length;

            for (int i = 0; i < _len; i++)
            {
                _v = _v + (int)Math.Pow(10, _if) * _a[i];
                _if = _if - 1;
            }

            return _v;
        }

    }

    public class BdDeweyColourViewModel : BdDeweyColour
    {
        public int BackgroundColourNo { get; set; }
        public int ForegroundColourNo { get; set; }
    }
}
