// Stand-in for Revit's Autodesk.Revit.DB.ViewPlan: a plan view.
namespace Autodesk.Revit.DB
{
    public class ViewPlan : View
    {

    }
}
