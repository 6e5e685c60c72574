// Stand-in for Revit's Autodesk.Revit.Attributes.TransactionMode: the members the add-ins name.
namespace Autodesk.Revit.Attributes
{
    public enum TransactionMode
    {
        Automatic = 0,
        Manual = 1,
        ReadOnly = 2
    }
}
