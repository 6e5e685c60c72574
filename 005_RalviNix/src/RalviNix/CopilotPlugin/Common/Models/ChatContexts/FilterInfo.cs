namespace RalviNix.CopilotPlugin.Common.Models.ChatContexts;

/// <summary>
/// The references ISymbolService.GetDocumentContext takes.
/// </summary>
public class FilterInfo
{
}
