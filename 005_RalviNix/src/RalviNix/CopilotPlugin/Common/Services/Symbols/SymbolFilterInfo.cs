namespace RalviNix.CopilotPlugin.Common.Services.Symbols;

/// <summary>
/// The filter ISymbolService.SearchAvailableSymbols takes.
/// </summary>
public class SymbolFilterInfo
{
}
