/*
 * Supplies the symbol models available for one Revit built-in category.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using RalviNix.SchematicTools.Models;

namespace Numerics
{
    internal interface ISymbolProvider
    {
        IEnumerable<SymbolModel> GetSymbols(BuiltInCategory category);
    }
}
