namespace RalviNix.CopilotPlugin.Common.Models.ChatContexts;

/// <summary>
/// The chat context of a document, as ISymbolService.GetDocumentContext returns it.
/// </summary>
public class DocumentContext
{
}
