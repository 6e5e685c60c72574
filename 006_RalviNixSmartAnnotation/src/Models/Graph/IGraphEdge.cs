/*
 * A QuikGraph edge between IGraphNode vertices that also carries a connector size and a direction
 * vector.
 */
using Autodesk.Revit.DB;

using RalviNix.SmartAnnotation.Managers;

using QuikGraph;


namespace RalviNix.SmartAnnotation.Models.Graph
{
    public interface IGraphEdge : IEdge<IGraphNode>
    {
        ConnectorSize ConnectorSize { get; }
        XYZ Direction { get; }
    }
}
