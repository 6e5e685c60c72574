using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using RalviNix.SchematicTools.Extensions;

namespace RalviNix.SchematicTools.Models.Schematic.Graph
{
    /// <summary>
    /// Directed edge of a schematic graph, tagged with the system it belongs to.
    /// </summary>
    public class SchematicEdge : ISchematicEdge
    {
        private string _tag;

        public SchematicEdge(ISchematicNode source, ISchematicNode target, string tag)
        {
            Source = source;
            Target = target;
            _tag = tag;
        }

        public event EventHandler TagChanged;

        public ISchematicNode Source { get; }
        public ISchematicNode Target { get; }

        public string Tag
        {
            get => _tag;
            set
            {
                if (_tag == value)
                    return;
                _tag = value;
                TagChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public IEnumerable<ISchematicNode> MedianNodes { get; set; } = Enumerable.Empty<ISchematicNode>();

        /// <summary>
        /// Size of the connector the edge runs through; an edge without one has an empty size.
        /// </summary>
        public ConnectorSize ConnectorSize => Connector?.GetConnectorSize() ?? default;

        public Connector Connector { get; set; }
        public double Direction { get; set; }
        public bool IsMainEdge { get; set; }

        public override string ToString() => Source + " -> " + Target;
    }
}
