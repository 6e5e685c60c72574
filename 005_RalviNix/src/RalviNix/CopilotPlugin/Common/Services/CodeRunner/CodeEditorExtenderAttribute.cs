using System;

namespace RalviNix.CopilotPlugin.Common.Services.CodeRunner;

/// <summary>
/// Help text the code editor shows for a member of the script context; IgnoredHelp leaves the
/// member out of Help().
/// </summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Method)]
public class CodeEditorExtenderAttribute : Attribute
{
    public string? DocumentSummary { get; set; }

    public string? DocumentRemarks { get; set; }

    public bool IgnoredHelp { get; set; }
}
