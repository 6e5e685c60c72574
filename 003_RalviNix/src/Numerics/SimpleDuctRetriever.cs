/*
 * Adjacency retriever that ignores any system argument and returns the element's adjacent list
 * unfiltered; it always reports one starting system, the undefined duct system type.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using RalviNix.SchematicTools.Extensions;
using RalviNix.SchematicTools.Models.Schematic.Builder;
using RalviNix.SchematicTools.Models.Schematic.Graph;
using System.Collections.Generic;

namespace Numerics
{
    internal class SimpleDuctRetriever : IAdjacencyRetriever<SchematicElementNode>
    {
        public IEnumerable<Connector> GetAdjacencyList(SchematicElementNode vertex, params object[] args)
        {
            return vertex.Element.GetAdjacentList();
        }

        public IEnumerable<string> GetSystemNames(Element element)
        {
            return new List<string> { DuctSystemType.UndefinedSystemType.ToString() };
        }
    }
}
