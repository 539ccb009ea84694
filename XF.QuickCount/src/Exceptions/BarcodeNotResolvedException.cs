/*
 * Defines a dedicated exception type with no extra state, so callers can catch this failure apart
 * from other exceptions.
 */
using System;

namespace XF.QuickCount.Exceptions
{
    public class BarcodeNotResolvedException : Exception
    {
        public BarcodeNotResolvedException()
        {

        }

        public BarcodeNotResolvedException(string message) : base(message)
        {

        }

        public BarcodeNotResolvedException(string message, Exception innerException) : base(message, innerException)
        {

        }
    }
}
