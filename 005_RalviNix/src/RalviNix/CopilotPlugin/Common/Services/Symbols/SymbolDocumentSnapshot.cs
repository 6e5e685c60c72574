namespace RalviNix.CopilotPlugin.Common.Services.Symbols;

/// <summary>
/// The symbol cache of the current document, as ISymbolService.EnsureBuilding returns it.
/// </summary>
public class SymbolDocumentSnapshot
{
}
