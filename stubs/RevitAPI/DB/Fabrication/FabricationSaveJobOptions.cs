// Stand-in for Revit's Autodesk.Revit.DB.Fabrication.FabricationSaveJobOptions: options of saving a fabrication job (the add-ins import the namespace only).
namespace Autodesk.Revit.DB.Fabrication
{
    public class FabricationSaveJobOptions
    {

    }
}
