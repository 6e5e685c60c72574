/*
 * Vertical direction of a level transition, signed: dropper is -1, unknown 0, riser 1.
 */
namespace RalviNix.SchematicTools.Models.Schematic.Graph
{
    public enum LevelEdgeDirection
    {
        Dropper = -1,
        Unknown = 0,
        Riser = 1
    }
}
