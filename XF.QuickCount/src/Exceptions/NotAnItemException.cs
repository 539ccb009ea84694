/*
 * Marker exception type with the usual three constructors, each passing its arguments unchanged to
 * the Exception base class.
 */
using System;

namespace XF.QuickCount.Exceptions
{
    public class NotAnItemException : Exception
    {
        public NotAnItemException()
        {

        }

        public NotAnItemException(string message) : base(message)
        {

        }

        public NotAnItemException(string message, Exception innerException) : base(message, innerException)
        {

        }
    }
}
