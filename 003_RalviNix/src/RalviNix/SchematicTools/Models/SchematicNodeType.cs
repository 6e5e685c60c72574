/*
 * Node kinds with explicit values; names and numbers match TreeNodeType for 0 to 8 and Flex at 11,
 * but 9 and 10 differ, so cast between them with care.
 */
namespace RalviNix.SchematicTools.Models
{
    public enum SchematicNodeType
    {
        Route = 0,
        ReducerFitting = 1,
        Branch = 2,
        TeeBranch = 3,
        DuctAccessory = 4,
        MechanicalEquipment = 5,
        AirTerminal = 6,
        Cap = 7,
        UnknownBranch = 8,
        Other = 9,
        LoopJoint = 10,
        Flex = 11
    }
}
