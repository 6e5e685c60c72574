// Stand-in for Revit's Autodesk.Revit.DB.SpotDimension: a spot elevation or coordinate.
namespace Autodesk.Revit.DB
{
    public class SpotDimension : Dimension
    {


        public XYZ LeaderShoulderPosition { get; set; } = XYZ.Zero;
        public bool LeaderHasShoulder { get; set; }
    }
}
