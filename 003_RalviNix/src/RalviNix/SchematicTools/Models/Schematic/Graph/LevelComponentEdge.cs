using QuikGraph;

namespace RalviNix.SchematicTools.Models.Schematic.Graph
{
    /// <summary>
    /// Link between two level components, tagged with the schematic edge that crosses the levels.
    /// </summary>
    public class LevelComponentEdge : TaggedEdge<ILevelComponent, ISchematicEdge>, ILevelEdge
    {
        public LevelComponentEdge(ILevelComponent source, ILevelComponent target, ISchematicEdge tag) : base(source, target, tag)
        {
        }

        /// <summary>
        /// A target on a higher level counts as a dropper, as LevelPropagator marks it; else a
        /// riser.
        /// </summary>
        public LevelEdgeDirection Direction =>
            Source.Level.Elevation < Target.Level.Elevation ? LevelEdgeDirection.Dropper : LevelEdgeDirection.Riser;
    }
}
