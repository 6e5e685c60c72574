// Stand-in for Revit's Autodesk.Revit.DB.ExternalDefinition: a parameter definition from a shared parameter file.
namespace Autodesk.Revit.DB
{
    public class ExternalDefinition : Definition
    {
        public ExternalDefinition(string name, Guid guid, ForgeTypeId dataType) : base(name, dataType)
        {
            GUID = guid;
        }
        public Guid GUID { get; }
        public string Description { get; set; } = string.Empty;
        public bool Visible { get; set; } = true;
    }
}
