namespace RalviNix.SchematicTools.Models.Schematic.Graph
{
    /// <summary>
    /// Edge of a straight branch route; its median nodes are the route points it passes.
    /// </summary>
    public class LineBranch : SchematicEdge
    {
        public LineBranch(ISchematicNode source, ISchematicNode target, string tag) : base(source, target, tag)
        {
        }
    }
}
