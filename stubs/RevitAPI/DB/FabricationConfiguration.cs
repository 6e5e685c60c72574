// Stand-in for Revit's Autodesk.Revit.DB.FabricationConfiguration: the fabrication configuration of a document.
namespace Autodesk.Revit.DB
{
    public class FabricationConfiguration
    {
        private static readonly Dictionary<Document, FabricationConfiguration> Configurations = new Dictionary<Document, FabricationConfiguration>();
        public List<FabricationService> Services { get; } = new List<FabricationService>();
        public static FabricationConfiguration GetFabricationConfiguration(Document document) => Configurations.TryGetValue(document, out var configuration) ? configuration : null;
        /// <summary>Gives a document its configuration (host and tests build models with it).</summary>
        public static void SetFabricationConfiguration(Document document, FabricationConfiguration configuration) => Configurations[document] = configuration;
        public IList<FabricationService> GetAllLoadedServices() => Services;
    }
}
