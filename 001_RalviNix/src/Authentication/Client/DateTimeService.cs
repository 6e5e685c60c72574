using System;
using RalviNix.Authentication.Services;

namespace Authentication.Client
{
    /// <summary>
    /// Gives us the current datetime
    /// </summary>
    internal class DateTimeService : IDateTimeService
    {
        /// <summary>
        /// Always UTC, although the request timestamps in AuthenticationService use local
        /// DateTime.Now.
        /// </summary>
        public DateTime Now => DateTime.UtcNow;
    }
}
