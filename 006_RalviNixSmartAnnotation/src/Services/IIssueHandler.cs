/*
 * SendFeedbackToSupport takes a command name and an exception, optionally with a request id.
 */
using Autodesk.Revit.UI;
using System;

namespace RalviNix.SmartAnnotation.Services
{
    public interface IIssueHandler
    {
        void SendFeedbackToSupport(string commandName, string requestId, Exception exp);
        void SendFeedbackToSupport(string commandName, Exception exp);
    }
}
