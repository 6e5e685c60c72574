using System;
using App.Resources2;

namespace Authentication.Client
{
    /// <summary>
    /// Reason phrase request exception
    /// </summary>
    internal class HttpFailureException : Exception
    {
        private readonly string _reasonPhrase;


        /// <summary>
        /// Initial an instance of <see cref="HttpFailureException"/>
        /// </summary>
        /// 
        /// <param name="reasonPhrase">Reason phrase</param>
        public HttpFailureException(string reasonPhrase) : base(StringResources.GetString121())
        {
            // It may be null when the response had no reason phrase.
            _reasonPhrase = reasonPhrase;
        }

        /// <summary>
        /// Reason phrase went wrong in process
        /// </summary>
        public string ReasonPhrase => _reasonPhrase;
    }
}
