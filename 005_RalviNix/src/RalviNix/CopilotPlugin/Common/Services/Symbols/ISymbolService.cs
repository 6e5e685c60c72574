using System.Collections.Generic;
using System.Threading.Tasks;

using RalviNix.CopilotPlugin.Common.Models.ChatContexts;

namespace RalviNix.CopilotPlugin.Common.Services.Symbols;

public interface ISymbolService
{
    /// <summary>
    /// Categories are looked up by provider name, matching ISymbolProvider.Name.
    /// </summary>
    IEnumerable<ISymbolCategory> GetCategories(string providerName);

    /// <summary>
    /// Search is synchronous, unlike GetDocumentContext, which returns a task.
    /// </summary>
    SymbolSearchResult SearchAvailableSymbols(SymbolFilterInfo filter);

    /// <summary>
    /// Returns chat-context DocumentContexts for the given filter's references.
    /// </summary>
    Task<DocumentContext> GetDocumentContext(FilterInfo filter);

    /// <summary>
    /// Ensures the symbol cache is built for the current document, kicking off a build when
    /// needed. Returns the resulting snapshot.
    /// </summary>
    SymbolDocumentSnapshot EnsureBuilding();
}
