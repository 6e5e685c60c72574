using System.Collections.Generic;
using System.Threading;

namespace RalviNix.SchematicTools.Models.Schematic.Graph
{
    /// <summary>
    /// An extra node for an element already in the graph (route points, level cuts, system exits,
    /// clones): it carries the element's data but is a vertex of its own.
    /// </summary>
    public class ElementNodeAdapter : SchematicElementNode
    {
        private static int _lastCopyNumber;

        private ElementNodeAdapter(SchematicElementNode node) : base(node.Element)
        {
            CopyNumber = Interlocked.Increment(ref _lastCopyNumber);
            NodeType = node.NodeType;
            InputConnector = node.InputConnector;
            Level = node.Level;
            ComponentId = node.ComponentId;
            IsOnMainRoute = node.IsOnMainRoute;
            ContainsRiser = node.ContainsRiser;
            SubTreeDiameter = node.SubTreeDiameter;
            MaxChildrenDiameter = node.MaxChildrenDiameter;
            InsulationElements = new List<int>(node.InsulationElements);
            Branch = node.Branch;
            PartType = node.PartType;
        }

        /// <summary>
        /// A new node copying the given one; its type, level and index may then be changed.
        /// </summary>
        public static ElementNodeAdapter Create(SchematicElementNode node) => new ElementNodeAdapter(node);

        /// <summary>
        /// A clone of the node for a point placed along an edge.
        /// </summary>
        public static ElementNodeAdapter A(SchematicElementNode node) => new ElementNodeAdapter(node);
    }
}
