/*
 * Memberless exception type that lets a catch block single out this failure by type alone.
 */
using System;

namespace XF.QuickCount.Exceptions
{
    public class GetPurchException : Exception
    {
        public GetPurchException()
        {

        }

        public GetPurchException(string message) : base(message)
        {

        }

        public GetPurchException(string message, Exception innerException) : base(message, innerException)
        {

        }
    }
}
