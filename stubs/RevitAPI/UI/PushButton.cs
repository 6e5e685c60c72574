// Stand-in for Revit's Autodesk.Revit.UI.PushButton: a ribbon button, data held in properties.
namespace Autodesk.Revit.UI
{
    public class PushButton
    {
    }
}
