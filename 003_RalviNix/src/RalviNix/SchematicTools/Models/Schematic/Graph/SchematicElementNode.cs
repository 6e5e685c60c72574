/*
 * Wraps one Revit element as a graph vertex: identity, category, location, length and name are
 * read live from the element, while the settable properties hold what the graph actions fill in
 * (level, component, node type, route and riser flags, diameters, branch, index). Equality and
 * hashing use the element id together with CopyNumber, so the graph can hold several vertices for
 * one element when all but one are adapter copies.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using RalviNix.SchematicTools.Extensions;

namespace RalviNix.SchematicTools.Models.Schematic.Graph
{
    /// <summary>
    /// Graph node standing for one Revit element. Nodes built from the same element are equal,
    /// so a walk meets each element once; ElementNodeAdapter copies are distinct nodes.
    /// </summary>
    public class SchematicElementNode : ISchematicNode, IEquatable<SchematicElementNode>
    {
        protected SchematicElementNode(Element element)
        {
            Element = element;
            // Only family instances with an MEP model carry a part type; any other element, or a
            // family instance without one, gets PartType.Undefined.
            PartType = (element as FamilyInstance)?.MEPModel?.PartType ?? PartType.Undefined;
        }

        /// <summary>
        /// Each cast makes a new object with CopyNumber 0, yet it equals every other node cast from
        /// the same element.
        /// </summary>
        public static explicit operator SchematicElementNode(Element element) => new SchematicElementNode(element);

        public Element Element { get; }

        /// <summary>
        /// 0 for the node of the element itself, a new number for each adapter copy.
        /// </summary>
        protected int CopyNumber { get; set; }

        public bool ContainsRiser { get; set; }
        public bool IsOnMainRoute { get; set; }
        public bool IsLevelTransition { get; set; }
        public LevelEdgeDirection TransitionDirection { get; set; }
        public TreeNodeType NodeType { get; set; } = TreeNodeType.Other;
        public int Id => Element.Id.IntegerValue;
        public Category Category => Element.Category;
        /// <summary>
        /// Elements placed by a point or without a location have no curve, so their length is 0.
        /// </summary>
        public double Length => (Element.Location as LocationCurve)?.Curve.Length ?? 0.0;
        public int ComponentId { get; set; }
        public ILevel Level { get; set; }
        public IConnector InputConnector { get; set; }
        public double SubTreeDiameter { get; set; }
        public double MaxChildrenDiameter { get; set; }
        public PartType PartType { get; set; }
        public int NodeIndex { get; set; }
        public Location Location => Element.Location;
        public XYZ LocationPoint => Element.GetLocationPoint();
        public ICollection<int> InsulationElements { get; set; } = new List<int>();
        public IBranch Branch { get; set; }
        public string Title => Element.Name;
        public string FamilyName => Element.FamilyName();

        /// <summary>
        /// Both the id and the copy number must match; a node of another class implementing
        /// ISchematicNode is never equal to this one.
        /// </summary>
        public bool Equals(ISchematicNode other) =>
            other is SchematicElementNode node && node.Id == Id && node.CopyNumber == CopyNumber;

        public bool Equals(SchematicElementNode other) => Equals((ISchematicNode)other);

        public override bool Equals(object obj) => Equals(obj as ISchematicNode);

        /// <summary>
        /// The id is multiplied before the XOR, so id 10 hashes to 3970 as itself and to 3971 as
        /// copy 1.
        /// </summary>
        public override int GetHashCode() => Id * 397 ^ CopyNumber;

        /// <summary>
        /// Copies print as id and copy number, for example "1234.3"; the element's own node prints
        /// as just "1234".
        /// </summary>
        public override string ToString() => CopyNumber == 0 ? Id.ToString() : Id + "." + CopyNumber;
    }
}
