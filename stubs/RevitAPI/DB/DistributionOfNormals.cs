// Stand-in for Revit's Autodesk.Revit.DB.DistributionOfNormals: the members the add-ins name.
namespace Autodesk.Revit.DB
{
    public enum DistributionOfNormals
    {
        AtEachPoint = 0,
        OnEachFacet = 1,
        OnePerFace = 2
    }
}
