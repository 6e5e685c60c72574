/*
 * Connects two graph nodes and fixes, at construction, the unit direction from the source location
 * to the target location.
 */
using QuikGraph;
using static Autodesk.Revit.DB.XYZ;
using RalviNix.SmartAnnotation.Managers;

namespace RalviNix.SmartAnnotation.Models.Graph
{
    internal class ElementGraphEdge : IGraphEdge
    {
        #region Constructor

        public ElementGraphEdge(IGraphNode source, IGraphNode target)
        {
            Source = source;
            Target = target;
            Direction = (target.Location - source.Location).Normalize();
        }

        #endregion

        /// <summary>
        /// Endpoints and direction are read-only, so a different edge needs a new instance; only
        /// ConnectorSize can be set later.
        /// </summary>
        public IGraphNode Source { get;  }
        public IGraphNode Target { get; }
        public ConnectorSize ConnectorSize { get; set; }
        public Autodesk.Revit.DB.XYZ Direction { get;  }
    }
}
