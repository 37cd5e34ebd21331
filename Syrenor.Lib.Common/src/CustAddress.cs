/*
 * Builds a multi-line postal address by joining the given parts in a fixed order, from name to
 * country, and skipping any part that is null or empty. Each kept part is followed by a CRLF, so a
 * non-empty result always ends with one, and input that is all empty gives an empty string.
 */
using NLog.Fluent;

namespace Syrenor.Lib.Common
{
    public class CustAddress
    {
        public CustAddress()
        {

        }

        /// <summary>
        /// Null and empty are treated alike, but a part holding only spaces is kept. Example: name
        /// "A", sAdd1 null and town "B", with the rest empty, gives "A\r\nB\r\n".
        /// </summary>
        public static string ConcatAddress(
  string sName,
  string sAdd1,
  string sAdd2,
  string sAdd3,
  string sTown,
  string sCounty,
  string sPostcode,
 string sCountry)
        {
            string result;
            string retStr = string.Empty;

            if ((sName ?? "") != (string.Empty ?? ""))
            {
                retStr = retStr + sName + "\r\n";
            }

            if ((sAdd1 ?? "") != (string.Empty ?? ""))
            {
                retStr = retStr + sAdd1 + "\r\n";
            }

            if ((sAdd2 ?? "") != (string.Empty ?? ""))
            {
                retStr = retStr + sAdd2 + "\r\n";
            }

            if ((sAdd3 ?? "") != (string.Empty ?? ""))
            {
                retStr = retStr + sAdd3 + "\r\n";
            }

            if ((sTown ?? "") != (string.Empty ?? ""))
            {
                retStr = retStr + sTown + "\r\n";
            }

            if ((sCounty ?? "") != (string.Empty ?? ""))
            {
                retStr = retStr + sCounty + "\r\n";
            }

            if ((sPostcode ?? "") != (string.Empty ?? ""))
            {
                retStr = retStr + sPostcode + "\r\n";
            }

            if ((sCountry ?? "") != (string.Empty ?? ""))
            {
                retStr = retStr + sCountry + "\r\n";
            }

            result = retStr;
            return result;
        }
    }
}
