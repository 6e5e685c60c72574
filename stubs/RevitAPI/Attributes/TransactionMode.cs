// Stand-in for Revit's Autodesk.Revit.Attributes.TransactionMode.
namespace Autodesk.Revit.Attributes
{
    public enum TransactionMode
    {
        Manual = 1,
        ReadOnly = 2,
    }
}
