/*
 * Values are implicit, counted from 0 in declaration order, so inserting a member renumbers every
 * member after it and breaks the partial match with SchematicNodeType.
 */
namespace RalviNix.SchematicTools.Models
{
    public enum TreeNodeType
    {
        Route,
        ReducerFitting,
        Branch,
        TeeBranch,
        DuctAccessory,
        MechanicalEquipment,
        AirTerminal,
        Cap,
        UnknownBranch,
        LoopBranch,
        Other,
        Flex,
        PipeAccessory,
        PlumbingFixture,
        SystemExit,
        Cluster,
        LinearNode
    }
}
