/*
 * Escapes text one character at a time so it can be placed inside XML, turning a fixed set of
 * characters into entity text and copying all others unchanged.
 */
using System;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Syrenor.Lib.Common.Helpers
{
    public class XmlHelper
    {
        public XmlHelper()
        {
        }

        /// <summary>
        /// Builds the result by appending one piece per input character. CR and LF are written as
        /// the literal texts "&amp;lt;cr&amp;gt;" and "&amp;lt;lf&amp;gt;", which read as
        /// &lt;cr&gt; and &lt;lf&gt; once the XML is parsed. If ignoreCrLf is true, they are
        /// instead copied as they are. Example: "a\r\nb" with ignoreCrLf false gives
        /// "a&amp;lt;cr&amp;gt;&amp;lt;lf&amp;gt;b".
        /// </summary>
        public static string EncodeXml(string xml, bool ignoreCrLf = false)
        {
            string returnValue = string.Empty;

            bool flag;
            char t;
            char[] array = xml.ToCharArray();

            for (int i = 0; i < array.Length; i = checked(i + 1))
            {
                char ascCode = array[i];
                t = ascCode;
                flag = t == '\r';

                if (flag)
                {
                    flag = ignoreCrLf;
                    
                    if (flag)
                    {
                        returnValue += Conversions.ToString(Convert.ToChar(ascCode));
                    }
                    else
                    {
                        returnValue += "&lt;cr&gt;";
                    }
                }
                else
                {
                    flag = t == '\n';
                    
                    if (flag)
                    {
                        flag = ignoreCrLf;
                    
                        if (flag)
                        {
                            returnValue += Conversions.ToString(Convert.ToChar(ascCode));
                        }
                        else
                        {
                            returnValue += "&lt;lf&gt;";
                        }
                    }
                    else
                    {
                        // Each character compared by numeric code becomes a numeric character
                        // reference of that same code, so code 38 becomes "&#38;". A character
                        // that does not match falls through to the next test.
                        flag = t == Convert.ToChar(32);
                    
                        if (flag)
                        {
                            returnValue += "&#32;";
                        }
                        else
                        {
                            flag = t == Convert.ToChar(39);
                    
                            if (flag)
                            {
                                returnValue += "&#39;";
                            }
                            else
                            {
                                flag = t == Convert.ToChar(44);
                    
                                if (flag)
                                {
                                    returnValue += "&#44;";
                                }
                                else
                                {
                                    flag = t == Convert.ToChar(64);
                    
                                    if (flag)
                                    {
                                        returnValue += "&#64;";
                                    }
                                    else
                                    {
                                        flag = t == Convert.ToChar(38);

                                        if (flag)
                                        {
                                            returnValue += "&#38;";
                                        }
                                        else
                                        {
                                            // Characters that match none of the tests are appended
                                            // unchanged.
                                            returnValue += Conversions.ToString(ascCode);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            string text = returnValue;
            return text;
        }
    }
}
