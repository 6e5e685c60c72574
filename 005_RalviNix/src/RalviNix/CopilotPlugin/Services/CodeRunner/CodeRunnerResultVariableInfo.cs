using System;

namespace RalviNix.CopilotPlugin.Services.CodeRunner;

/// <summary>
/// A variable a run left, reported by its type only, not its value.
/// </summary>
public class CodeRunnerResultVariableInfo
{
    public CodeRunnerResultVariableInfo(Type type)
    {
        Type = type;
    }

    public Type Type { get; }
}
