/*
 * Fills each vertex's list of insulation element ids by asking Revit for the insulation and lining
 * attached to the element whose id the node holds, stored as integer values. The graph is changed
 * in place and then returned.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using QuikGraph;
using Application = Autodesk.Revit.ApplicationServices.Application;
using Document = Autodesk.Revit.DB.Document;
using Element = Autodesk.Revit.DB.Element;
using RalviNix.SchematicTools.Models.Schematic.Graph;

namespace RalviNix.SchematicTools.Models.Schematic.Actions
{
    public class ElementInsulationFinder : IGraphActions
    {
        private readonly Document _document;

        public ElementInsulationFinder(Document document)
        {
            _document = document;
        }

        public AdjacencyGraph<ISchematicNode, ISchematicEdge> Execute(AdjacencyGraph<ISchematicNode, ISchematicEdge> graph)
        {
            foreach (var node in graph.Vertices)
            {
                // Null vertices are skipped, since a lookup needs the node's id.
                if (node == null) continue;

                try
                {
                    // When Revit raises an ArgumentException for a node, it is swallowed, and that
                    // node keeps whatever insulation list it already had.
                    node.InsulationElements = InsulationLiningBase.GetInsulationIds(_document, new ElementId(node.Id)).Select(p => p.IntegerValue).ToList();
                }
                catch (Autodesk.Revit.Exceptions.ArgumentException)
                {
                }
            }

            return graph;
        }
    }
}
