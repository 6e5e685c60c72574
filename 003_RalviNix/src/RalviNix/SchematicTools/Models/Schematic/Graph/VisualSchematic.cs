using System.Collections.Generic;
using System.Windows;

namespace RalviNix.SchematicTools.Models.Schematic.Graph
{
    /// <summary>
    /// Layout result of a schematic: where each node is drawn and the offset applied per level.
    /// </summary>
    public class VisualSchematic
    {
        /// <summary>
        /// Represents schematic nodes and their locations respectively
        /// </summary>
        public Dictionary<ISchematicNode, Point> NodeLocations { get; set; }

        /// <summary>
        /// Offset per level, keyed by level instance.
        /// </summary>
        public Dictionary<ILevel, double> LevelsOffset { get; set; }
    }
}
