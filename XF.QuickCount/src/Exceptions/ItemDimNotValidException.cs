/*
 * Exception subclass with behavior only from the base class.
 */
using System;

namespace XF.QuickCount.Exceptions
{
    public class ItemDimNotValidException : Exception
    {
        public ItemDimNotValidException()
        {

        }

        public ItemDimNotValidException(string message) : base(message)
        {

        }

        /// <summary>
        /// Keeps the causing exception as InnerException so its stack trace is not lost.
        /// </summary>
        public ItemDimNotValidException(string message, Exception innerException) : base(message, innerException)
        {

        }
    }
}
