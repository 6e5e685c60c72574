/*
 * Wraps an inner exception from the pipeline with a fixed message and keeps the id of the failing
 * request, which is exposed read-only through RequestId.
 */
namespace RalviNix.SmartAnnotation.Managers
{
    using System;
    using System.Diagnostics;

    public class SmartArrangerException : Exception
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly string _requestId;
        public string RequestId => _requestId;

        public SmartArrangerException(string requestId, Exception innerException) : base("SmartArranger Pipeline Exception", innerException)
        {
            _requestId = requestId;
        }
    }
}
