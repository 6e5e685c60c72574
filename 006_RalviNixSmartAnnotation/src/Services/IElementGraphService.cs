/*
 * BuildGraph turns a list of LinkElementIds into a QuikGraph adjacency graph with IGraphNode
 * vertices and IGraphEdge edges.
 */
using Autodesk.Revit.DB;
using QuikGraph;
using System.Collections.Generic;
using RalviNix.SmartAnnotation.Models.Graph;

namespace RalviNix.SmartAnnotation.Services
{
    public interface IElementGraphService
    {
        AdjacencyGraph<IGraphNode, IGraphEdge> BuildGraph(IList<LinkElementId> selectedElements);
    }
}
