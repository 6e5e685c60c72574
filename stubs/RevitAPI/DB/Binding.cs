// Stand-in for Revit's Autodesk.Revit.DB.Binding: how a parameter is bound.
namespace Autodesk.Revit.DB
{
    public abstract class Binding
    {

    }
}
