/*
 * Graph node for a Revit element, identified by its link element id: hashing and all three Equals
 * overloads use LinkElementIdComparer, so separately created nodes for one id match. It caches the
 * element's location point, curve length and connectors, along with their largest diameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Managers;
using RalviNix.SmartAnnotation.OtherImportantFunctionalities.Utility;
using Autodesk.Revit.DB;

namespace RalviNix.SmartAnnotation.Models.Graph;

internal class GraphNode : IGraphNode, IEquatable<IGraphNode>, IDirectionalElement, IEquatable<GraphNode>
{
    public Autodesk.Revit.DB.LinkElementId ElementId { get; }
    public Element Element { get; }
    public ElementRotation Rotation { get; set; }
    public XYZ Location { get; }
    public List<Connector> Connectors 
    { 
        get => _connectors;
        set
        {
            // Null becomes an empty list, and the maximum diameter is recomputed only on
            // assignment, so editing the list in place leaves it unchanged.
            _connectors = value ?? [];
            if (!_connectors.Any())
                MaxConnectorDiameter = 0;
            else
                MaxConnectorDiameter = _connectors.Select(Elements.GetConnectorSize).Max(s => s.Diameter);
        }
    }
    public double MaxConnectorDiameter { get; private set; }
    public UV Direction { get; set; }
    public int ComponentId { get; set; }
    public double Length { get; }

    private List<Connector> _connectors;
    private readonly LinkElementIdComparer _elementIdComparer;
    

    public GraphNode(Autodesk.Revit.DB.LinkElementId elementId, Element element)
    {
        ElementId = elementId;
        Element = element;
        // Elements without a curve location get length 0.
        Length = (element.Location as LocationCurve)?.Curve.Length ?? 0.0;
        Connectors = [];
        _elementIdComparer = new LinkElementIdComparer();
        Location = element.GetElementLocationPoint() ?? XYZ.Zero;
    }
    
    public override int GetHashCode()
    {
        return _elementIdComparer.GetHashCode(ElementId);
    }
    
    public bool Equals(IGraphNode? other)
    {
        if (ReferenceEquals(this, other)) return true;
        if (other == null) return false;
        // A node of a derived type never equals a plain GraphNode, even with the same id.
        if (GetType() != other.GetType()) return false;
        return _elementIdComparer.Equals(ElementId, other.ElementId);
    }

    public bool Equals(GraphNode? other)
    {
        return Equals(other as IGraphNode);
    }

    public override bool Equals(object? other)
    {
        return Equals(other as IGraphNode);
    }
}
