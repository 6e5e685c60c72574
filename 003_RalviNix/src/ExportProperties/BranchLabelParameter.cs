using Autodesk.Revit.DB;
using RalviNix.SchematicTools.Models.Schematic.Graph;
using RalviNix.SchematicTools.Parameters;
using RalviNix.SchematicTools.Properties;

namespace ExportProperties
{
    /// <summary>
    /// Label of the branch a node belongs to ("Main", "2.1", ...).
    /// </summary>
    internal class BranchLabelParameter : AbstractParameter
    {
        public BranchLabelParameter(Document document) : base(document)
        {
        }

        public override string ShortName => Resources.ParamNameBranchLabel;
        public override string FullName => Resources.ParamNameBranchLabel;

        public override IParameterValue LookupValue(ISchematicNode node) => new ReadOnlyParameterValue(this, node.Branch?.Label);
    }
}
