using Autodesk.Revit.DB;
using RalviNix.SchematicTools.Models.Schematic.Graph;
using RalviNix.SchematicTools.Parameters;
using RalviNix.SchematicTools.Properties;

namespace ExportProperties
{
    /// <summary>
    /// Name of the system a node's element belongs to.
    /// </summary>
    internal class SystemName : AbstractParameter
    {
        public SystemName(Document document) : base(document)
        {
        }

        public override string ShortName => Resources.Name;
        public override string FullName => Resources.MEP + ": " + Resources.Name;

        public override IParameterValue LookupValue(ISchematicNode node) =>
            new ReadOnlyParameterValue(this, DocumentRepository.GetElement(node.Id)?.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.RBS_SYSTEM_NAME_PARAM)?.AsString());
    }
}
