using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Autodesk.Revit.DB;
using RalviNix.SchematicTools.Models;

namespace Numerics
{
    /// <summary>
    /// The symbols shipped with the add-in, in the "Symbols" folder beside the assembly.
    /// </summary>
    internal class FixedSource : ISymbolProvider
    {
        private readonly string _root = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Symbols");

        public IEnumerable<SymbolModel> GetSymbols(BuiltInCategory category) => SymbolFolder.Read(_root, category);
    }
}
