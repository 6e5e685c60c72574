// Stand-in for Revit's Autodesk.Revit.Creation.Application: creates objects not tied to a document.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.Creation
{
    public class Application
    {
        public InstanceBinding NewInstanceBinding(CategorySet categorySet) => new InstanceBinding(categorySet);
    }
}
