// Stand-in for Revit's Autodesk.Revit.DB.View3D: a 3D view with its section box.
namespace Autodesk.Revit.DB
{
    public class View3D : View
    {
        private BoundingBoxXYZ _sectionBox;

        public View3D()
        {
            ViewType = ViewType.ThreeD;
        }

        public bool IsPerspective { get; set; }

        public void SetSectionBox(BoundingBoxXYZ box) => _sectionBox = box;

        public BoundingBoxXYZ GetSectionBox() => _sectionBox;
    }
}
