/*
 * Sends an issue report tagged with a plugin name and login user id, carrying either raw
 * attachment bytes or an exception.
 */
using Newtonsoft.Json;
using Serilog;
using System;
using RalviNix.Authentication.Infrastructure;

namespace RalviNix.Authentication.Services
{
    public interface IIssueService : IDisposable
    {
        bool SendIssue(string pluginName, string loginUserId, string message, byte[] attachment);

        bool SendIssue(string pluginName, string loginUserId, string message, Exception exception);
    }
}
