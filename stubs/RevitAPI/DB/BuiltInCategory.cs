// Stand-in for Revit's Autodesk.Revit.DB.BuiltInCategory: the members the add-ins name, with Revit's values.
namespace Autodesk.Revit.DB
{
    public enum BuiltInCategory
    {
        INVALID = -1,
        OST_DuctCurves = -2008000,
        OST_DuctFitting = -2008010,
        OST_DuctAccessory = -2008016,
        OST_DuctTerminal = -2008013,
        OST_PipeCurves = -2008044,
        OST_PipeFitting = -2008049,
        OST_PipeAccessory = -2008055,
        OST_MechanicalEquipment = -2001140,
        OST_FabricationDuctwork = -2008193,
        OST_FabricationPipework = -2008208,
        OST_DuctTags = -2008017,
        OST_PipeTags = -2008047,
        OST_Dimensions = -2000260,
        OST_TextNotes = -2000300,
        OST_Lines = -2000051,
        OST_GenericAnnotation = -2000150,
        OST_Views = -2000279,
        OST_DetailComponents = -2002000,
        OST_FlexDuctCurves = -2008020,
        OST_FlexPipeCurves = -2008050,
        OST_PipeInsulations = -2008122,
        OST_PlumbingFixtures = -2001160,
        OST_RvtLinks = -2001352,
        OST_Sprinklers = -2008099,
        OST_Rooms = -2000160,
        OST_MEPSpaces = -2003600,
    }
}
