/*
 * Implements IIssueHandler by throwing the passed exception again from every method, so any issue
 * a caller reports surfaces as that exception.
 */
using System.Threading.Tasks;
using System.Threading;
using System;

namespace RalviNix.SmartAnnotation.Services;

internal class DummyIssueHandler : IIssueHandler
{
    public void SendFeedbackToSupport(string commandName, string? requestId, Exception? exp)
    {
        throw exp;
    }

    public void SendFeedbackToSupport(string commandName, Exception? exp)
    {
        throw exp;
    }

    public Task PostIssue(string commandName, string? requestId, Exception? exp, CancellationToken ct)
    {
        throw exp;
    }
}
