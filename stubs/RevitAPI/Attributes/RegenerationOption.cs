// Stand-in for Revit's Autodesk.Revit.Attributes.RegenerationOption: the members the add-ins name.
namespace Autodesk.Revit.Attributes
{
    public enum RegenerationOption
    {
        Automatic = 0,
        Manual = 1
    }
}
