/*
 * String helpers for cutting, filtering, capitalising and checking text. Truncate relies on
 * SafeSubstring, so cutting never asks Substring for more characters than remain.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace Syrenor.Lib.Common.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// Null is returned as null. A value at or under maxLen comes back unchanged and untrimmed.
        /// Only a longer value is trimmed, then cut to maxLen if it is still longer.
        /// </summary>
        public static string Truncate(this string value, int maxLen)
        {
            string result;
            bool flag = value != null && Strings.Len(value) > maxLen;
            if (flag)
            {
                value = value!.Trim().SafeSubstring(0, maxLen);
            }

            result = value!;
            return result;
        }

        /// <summary>
        /// Keeps letters and digits, including Unicode ones, plus space, hyphen, semicolon, comma,
        /// ampersand and full stop, in their original order; every other character is dropped.
        /// Example: "A/B #1." gives "AB 1.".
        /// </summary>
        public static string StripSpecialChars(this string value)
        {
            string result = string.Empty;

            int num = value!.Length - 1;
            int num2 = 0;
            while (num2 <= num)
            {
                char c = value![num2];
                bool flag = char.IsLetterOrDigit(c) || c == ' ' || c == '-' || c == ';' || c == ',' || c == '&' || c == '.';

                if (flag)
                {
                    result += Conversions.ToString(c);
                }

                num2++;
            }

            string result2 = result;
            return result2;
        }

        /// <summary>
        /// Upper-cases the first character of the string and of each word that follows a space,
        /// leaving all other characters as they were. Only the space character separates words, so
        /// tabs and line breaks do not. Example: "john mcDonald 1st" gives "John McDonald 1st". A
        /// null, empty or whitespace-only value is returned unchanged.
        /// </summary>
        public static string InitCaps(this string value)
        {
            string result;

            bool lastValueWasBlank = true;
            string returnVal = string.Empty;
            string text;
            bool flag = string.IsNullOrWhiteSpace(value);

            if (flag)
            {
                text = value!;
            }
            else
            {
                int num = value!.Length - 1;
                int num2 = 0;
                while (num2 <= num)
                {
                    string currentChar = value!.Substring(num2, 1);
                    bool flag3 = currentChar == " ";
                
                    if (flag3)
                    {
                        lastValueWasBlank = true;
                    }
                    else
                    {
                        bool flag4 = lastValueWasBlank;

                        if (flag4)
                        {
                            bool value2 = currentChar!.Any(char.IsLower);

                            if (value2)
                            {
                                currentChar = currentChar.ToUpper();
                            }

                            // Cleared for any non-space character, digits included, so only the
                            // first character of a word is ever considered.
                            lastValueWasBlank = false;
                        }
                    }

                    returnVal += currentChar;
                    num2++;
                }

                text = returnVal;
            }

            result = text;
            return result;
        }

        /// <summary>
        /// True only when the string is non-empty and every character is a digit from 0 to 9. So
        /// "123" is true, while "-5", "1.5" and " 12" are false.
        /// </summary>
        public static bool IsNumeric(this string value)
        {
            bool result;

            Regex regex = new Regex("[^0-9]");
            bool flag = value == string.Empty || value == " " || regex.IsMatch(value);
            if (flag)
            {
                result = false;
            }
            else
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Caps length at what is left of the string after startIndex, e.g. ("abc", 0, 10) returns
        /// "abc". startIndex is used as given.
        /// </summary>
        public static string SafeSubstring(this string value, int startIndex, int length)
        {
            bool flag = value.Length - startIndex < length;

            if (flag)
            {
                length = value.Length - startIndex;
            }

            string text = value.Substring(startIndex, length);
            return text;
        }
    }
}
