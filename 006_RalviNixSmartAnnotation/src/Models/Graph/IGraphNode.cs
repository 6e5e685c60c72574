/*
 * Graph vertex for a Revit element addressed by LinkElementId, with rotation, location and
 * connectors; only Connectors and ComponentId are settable, and IEquatable lets graph collections
 * compare nodes.
 */
using Autodesk.Revit.DB;

using System;
using System.Collections.Generic;

namespace RalviNix.SmartAnnotation.Models.Graph
{
    public interface IGraphNode : IEquatable<IGraphNode>, IDirectionalElement
    {
        LinkElementId ElementId { get; }
        Element Element { get; }
        ElementRotation Rotation { get; }
        XYZ Location { get; }
        List<Connector> Connectors { get; set; }
        double MaxConnectorDiameter { get; }
        int ComponentId { get; set; }
    }
}
