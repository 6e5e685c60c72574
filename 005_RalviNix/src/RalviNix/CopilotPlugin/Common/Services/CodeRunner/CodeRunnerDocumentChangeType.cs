/*
 * Kinds of change an item can carry: added, modified or deleted.
 */
namespace RalviNix.CopilotPlugin.Common.Services.CodeRunner;

public enum CodeRunnerDocumentChangeType
{
    Added,
    Modified,
    Deleted
}
