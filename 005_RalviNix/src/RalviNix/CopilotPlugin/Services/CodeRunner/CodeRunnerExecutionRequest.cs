namespace RalviNix.CopilotPlugin.Services.CodeRunner;

/// <summary>
/// What ICodeRunner.Execute runs; its members come with CodeRunner, which reads them.
/// </summary>
public class CodeRunnerExecutionRequest
{
}
