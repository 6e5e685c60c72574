namespace RalviNix.CopilotPlugin.Services.CodeRunner;

/// <summary>
/// What ICodeRunner.Execute returns; its members come with CodeRunner, which makes it.
/// </summary>
public class CodeRunnerResult
{
}
