using Autodesk.Revit.DB;

namespace RalviNix.CopilotPlugin.Common.Services.Symbols;

/// <summary>
/// State of the symbol cache for the current document. Ready means categories, search and
/// AI-context queries are all warm; Building means a warming pass is still resolving providers;
/// NoDocument means there is no active document.
/// </summary>
public enum SymbolCacheStatus
{
    /// <summary>
    /// Ready is 0, so a default value reports a ready cache even before any build.
    /// </summary>
    Ready,
    Building,
    NoDocument,
}
