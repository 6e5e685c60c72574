/*
 * A named source of symbols: lists its categories, maps an object to its category, and reads
 * symbols from a UIDocument.
 */
using System.Collections.Generic;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace RalviNix.CopilotPlugin.Common.Services.Symbols;

public interface ISymbolProvider
{
    string Name { get; }

    IEnumerable<ISymbolCategory> GetCategories();

    ISymbolCategory GetCategory(object symbolInstance);

    IEnumerable<ISymbolItem> GetSymbols(UIDocument uiDocument);
}
