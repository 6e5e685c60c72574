/*
 * Declares an exception whose only data is its message.
 */
using System;


namespace Authentication.Client
{
    internal class ClientException : Exception
    {
        /// <summary>
        /// Hands the message unchanged to the base Exception.
        /// </summary>
        public ClientException(string message) : base(message)
        {
        }
    }
}
