// Stand-in for Revit's Autodesk.Revit.DB.ModelPathUtils: converts model paths.
namespace Autodesk.Revit.DB
{
    public static class ModelPathUtils
    {
        public static ModelPath ConvertCloudGUIDsToCloudPath(string region, Guid projectGuid, Guid modelGuid) =>
            new ModelPath($"cloud://{region}/{projectGuid}/{modelGuid}") { Region = region, ProjectGuid = projectGuid, ModelGuid = modelGuid };
    }
}
