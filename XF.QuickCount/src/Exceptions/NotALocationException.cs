/*
 * Distinct exception type; the parameterless constructor leaves Message as the default text the
 * base Exception class supplies.
 */
using System;

namespace XF.QuickCount.Exceptions
{
    public class NotALocationException : Exception
    {
        public NotALocationException()
        {

        }

        public NotALocationException(string message) : base(message)
        {

        }

        public NotALocationException(string message, Exception innerException) : base(message, innerException)
        {

        }
    }
}
