/*
 * Flattens an exception and its chain of inner exceptions into one text, outermost first. Each
 * level is written as "Source: Message" followed by its stack trace, and levels are separated by
 * CRLF.
 */
using System;

namespace Syrenor.Lib.Common.Extensions
{
    public static class ExceptionExtensions
    {
        public static string GetErrorMessage(this Exception ex)
        {
            string result;
            string text = ex.Source + ": " + ex.Message + "\r\n" + ex.StackTrace;
            Exception innerException = ex.InnerException;
            // Follows InnerException until it is null, so a chain of three exceptions gives three
            // blocks.
            while (innerException != null)
            {
                text = text + "\r\n" + innerException.Source + ": " + innerException.Message + "\r\n" + innerException.StackTrace;
                innerException = innerException.InnerException;
            }

            result = text;
            return result;
        }
    }
}
