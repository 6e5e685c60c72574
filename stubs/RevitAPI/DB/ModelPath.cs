// Stand-in for Revit's Autodesk.Revit.DB.ModelPath: a path of a model file.
namespace Autodesk.Revit.DB
{
    public class ModelPath
    {
        public ModelPath(string path)
        {
            Path = path;
        }
        public string Path { get; }

        public string Region { get; set; } = "US";
        public Guid ProjectGuid { get; set; }
        public Guid ModelGuid { get; set; }
        public Guid GetProjectGUID() => ProjectGuid;
        public Guid GetModelGUID() => ModelGuid;
    }
}
