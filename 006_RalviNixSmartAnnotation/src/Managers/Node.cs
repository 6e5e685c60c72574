/*
 * Models one Revit element as a node in a directed graph, holding its element id, name,
 * connectors, alignment and connector size. Links are built with AddEdge, which stores a GraphEdge
 * on the parent only. When serialized with Newtonsoft, each edge writes its child but not its
 * parent.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using RalviNix.SmartAnnotation.RevitJsonModels;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Diagnostics;
using ElementAlignment = RalviNix.SmartAnnotation.Models.ElementRotation.Alignments;

namespace RalviNix.SmartAnnotation.Managers
{
    public class Node
    {
        /// <summary>
        /// The backing fields are hidden from the debugger so watch windows show only the matching
        /// properties.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        ElementId _elementId;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _name;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        List<GraphEdge> _edges;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        List<Connector> _connectors;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        ElementAlignment _alignment;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        ConnectorSize _connectorSize;

        public ElementId ElementId { get => _elementId; set => _elementId = value; }

        public string Name { get => _name; set => _name = value; }
        public List<GraphEdge> Edges { get => _edges; set => _edges = value; }
        public List<Connector> Connectors { get => _connectors; set => _connectors = value; }
        public ElementAlignment Alignment { get => _alignment; set => _alignment = value; }
        public ConnectorSize ConnectorSize { get => _connectorSize; set => _connectorSize = value; }

        public Node(ElementId elementId)
        {
            ElementId = elementId;
            // Both lists start empty so AddEdge can append at once; Name, Alignment and
            // ConnectorSize keep their defaults until set.
            Edges = new List<GraphEdge>();
            Connectors = new List<Connector>();
        }
        /// <summary>
        /// Records the edge only on this node; the child's Edges list is untouched and duplicates
        /// are not checked. Returning this allows chains such as a.AddEdge(b).AddEdge(c).
        /// </summary>
        public Node AddEdge(Node child)
        {
            Edges.Add(new GraphEdge { Parent = this, Child = child });
            return this;
        }
    }
    
    public class GraphEdge
    {
        /// <summary>
        /// Newtonsoft skips Parent, so serializing a node writes each edge's child but not the link
        /// back, which would otherwise loop.
        /// </summary>
        [JsonIgnore]
        public Node Parent;
        public Node Child;
    }
}
