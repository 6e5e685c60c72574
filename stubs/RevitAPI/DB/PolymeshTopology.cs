// Stand-in for Revit's Autodesk.Revit.DB.PolymeshTopology: a triangulated mesh being exported.
namespace Autodesk.Revit.DB
{
    public class PolymeshTopology
    {
        /// <summary>
        /// Nothing here checks the number of normals against the distribution, which Revit's meshes
        /// always match.
        /// </summary>
        public PolymeshTopology(IList<XYZ> points, IList<XYZ> normals, IList<PolymeshFacet> facets, DistributionOfNormals distribution)
        {
            Points = points;
            Normals = normals;
            Facets = facets;
            DistributionOfNormals = distribution;
        }
        public IList<XYZ> Points { get; }
        public IList<XYZ> Normals { get; }
        public IList<PolymeshFacet> Facets { get; }
        public DistributionOfNormals DistributionOfNormals { get; }
        public int NumberOfPoints => Points.Count;
        public int NumberOfNormals => Normals.Count;
        public int NumberOfFacets => Facets.Count;
        public IList<XYZ> GetPoints() => Points;
        public IList<XYZ> GetNormals() => Normals;
        public XYZ GetPoint(int index) => Points[index];
        public XYZ GetNormal(int index) => Normals[index];
        public PolymeshFacet GetFacet(int index) => Facets[index];
    }
}
