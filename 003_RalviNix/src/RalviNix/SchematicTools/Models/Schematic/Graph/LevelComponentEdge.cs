using System;

namespace RalviNix.SchematicTools.Models.Schematic.Graph
{
    /// <summary>
    /// Link between two level components, tagged with the schematic edge that crosses the levels.
    /// </summary>
    public class LevelComponentEdge : ILevelEdge
    {
        public LevelComponentEdge(ILevelComponent source, ILevelComponent target, ISchematicEdge tag)
        {
            Source = source;
            Target = target;
            Tag = tag;
        }

        public event EventHandler TagChanged;

        public ILevelComponent Source { get; }
        public ILevelComponent Target { get; }
        public ISchematicEdge Tag { get; set; }

        /// <summary>
        /// A target on a higher level counts as a dropper, as LevelPropagator marks it; else a
        /// riser.
        /// </summary>
        public LevelEdgeDirection Direction =>
            Source.Level.Elevation < Target.Level.Elevation ? LevelEdgeDirection.Dropper : LevelEdgeDirection.Riser;
    }
}
