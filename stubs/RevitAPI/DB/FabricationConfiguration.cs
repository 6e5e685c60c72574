// Stand-in for Revit's Autodesk.Revit.DB.FabricationConfiguration: the fabrication configuration of a document.
namespace Autodesk.Revit.DB
{
    public class FabricationConfiguration
    {
        public List<FabricationService> Services { get; } = new List<FabricationService>();
        /// <summary>The stand-in's documents hold no fabrication configuration.</summary>
        public static FabricationConfiguration GetFabricationConfiguration(Document document) => null;
        public IList<FabricationService> GetAllLoadedServices() => Services;
    }
}
