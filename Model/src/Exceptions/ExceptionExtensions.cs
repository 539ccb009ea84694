using System;
using SOLRIFEN;

namespace Model.Exceptions
{
    public static class ExceptionExtensions
    {
        /// <summary>
        /// Logs an exception that was caught and is not passed on.
        /// </summary>
        public static void HandleException<TException>(this Exception exception) where TException : Exception
        {
            Solrifen.Log(exception.Message, exception);
        }
    }
}
