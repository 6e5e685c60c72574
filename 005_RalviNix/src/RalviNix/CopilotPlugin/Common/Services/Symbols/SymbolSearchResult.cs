namespace RalviNix.CopilotPlugin.Common.Services.Symbols;

/// <summary>
/// What ISymbolService.SearchAvailableSymbols returns.
/// </summary>
public class SymbolSearchResult
{
}
