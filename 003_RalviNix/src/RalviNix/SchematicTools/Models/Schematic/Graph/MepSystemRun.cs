using System.Collections.Generic;

namespace RalviNix.SchematicTools.Models.Schematic.Graph
{
    /// <summary>
    /// One path from the root to an end of the system, with a section per element on it.
    /// </summary>
    public class MepSystemRun
    {
        public ICollection<ISchematicEdge> Edges { get; set; }
        public ICollection<ISchematicNode> Nodes { get; set; }
        public ICollection<MepSystemSection> Sections { get; set; }
    }
}
