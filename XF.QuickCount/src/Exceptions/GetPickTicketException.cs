/*
 * A separate exception type adding no fields or logic; its three constructors just forward message
 * and inner exception to Exception.
 */
using System;

namespace XF.QuickCount.Exceptions
{
    public class GetPickTicketException : Exception
    {
        public GetPickTicketException()
        {

        }

        public GetPickTicketException(string message) : base(message)
        {

        }

        public GetPickTicketException(string message, Exception innerException) : base(message, innerException)
        {

        }
    }
}
