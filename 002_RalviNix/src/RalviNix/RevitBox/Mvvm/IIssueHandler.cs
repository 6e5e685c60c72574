using System;

namespace RalviNix.RevitBox.Mvvm
{
    /// <summary>
    /// Receives the exceptions that a command's action throws.
    /// </summary>
    public interface IIssueHandler
    {
        void SendFeedbackToSupport(string commandName, Exception exp);
    }
}
