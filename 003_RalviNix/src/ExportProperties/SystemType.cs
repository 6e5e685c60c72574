using System.Linq;
using Autodesk.Revit.DB;
using RalviNix.SchematicTools.Extensions;
using RalviNix.SchematicTools.Models.Schematic.Graph;
using RalviNix.SchematicTools.Parameters;
using RalviNix.SchematicTools.Properties;

namespace ExportProperties
{
    /// <summary>
    /// Kind of the system (supply air, return air, ...) at a node's element connectors.
    /// </summary>
    internal class SystemType : AbstractParameter
    {
        public SystemType(Document document) : base(document)
        {
        }

        public override string ShortName => Resources.SchematicType;
        public override string FullName => Resources.MEP + ": " + Resources.SchematicType;

        public override IParameterValue LookupValue(ISchematicNode node)
        {
            var element = DocumentRepository.GetElement(node.Id);
            var system = element?.GetDuctSystems().Select(s => s.ToString()).FirstOrDefault()
                         ?? element?.GetPipingSystems().Select(s => s.ToString()).FirstOrDefault();
            return new ReadOnlyParameterValue(this, system);
        }
    }
}
