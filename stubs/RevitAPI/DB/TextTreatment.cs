// Stand-in for Revit's Autodesk.Revit.DB.TextTreatment: the members the add-ins name.
namespace Autodesk.Revit.DB
{
    public enum TextTreatment
    {
        Exact = 0,
        Approximate = 1
    }
}
