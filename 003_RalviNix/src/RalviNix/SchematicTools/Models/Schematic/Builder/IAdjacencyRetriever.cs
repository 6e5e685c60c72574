/*
 * Lets graph building get a vertex's connected Revit connectors, with extra arguments that depend
 * on the implementation, and read an element's system names.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace RalviNix.SchematicTools.Models.Schematic.Builder
{
    public interface IAdjacencyRetriever<TVertex>
    {
        IEnumerable<Connector> GetAdjacencyList(TVertex vertex, params object[] args);

        IEnumerable<string> GetSystemNames(Element element);
    }
}
