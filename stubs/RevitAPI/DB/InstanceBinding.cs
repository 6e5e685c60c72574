// Stand-in for Revit's Autodesk.Revit.DB.InstanceBinding: a parameter bound to instances.
namespace Autodesk.Revit.DB
{
    public class InstanceBinding : ElementBinding
    {
        public InstanceBinding() { }
        public InstanceBinding(CategorySet categories)
        {
            Categories = categories;
        }
    }
}
