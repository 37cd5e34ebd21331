using System;
using System.Collections.Generic;
using System.IO;
namespace Syrenor.Lib.Common
{
    /// <summary>
    /// Utilitiy methods helpful for implementing TextReader objects.
    /// </summary>
    public class TextReaderUtils
    {
        public TextReaderUtils()
        {
            
        }

        /// <summary>
        /// For an Enumerable of strings, create a TextReader with the elements separated by new lines.
        /// </summary>
        public static TextReader GetTextReader(IEnumerable<string> lines)
        {
            // An empty sequence gives an empty reader. No newline follows the last line, and a
            // null sequence throws.
            return new StringReader(String.Join(Environment.NewLine, lines));
        }
    }
}
