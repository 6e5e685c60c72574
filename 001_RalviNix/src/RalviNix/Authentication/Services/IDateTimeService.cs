/*
 * Exposes the current time through an interface so implementations can be swapped.
 */
using System;

namespace RalviNix.Authentication.Services
{
    public interface IDateTimeService
    {
        DateTime Now { get; }

    }
}
