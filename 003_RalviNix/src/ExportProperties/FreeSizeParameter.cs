/*
 * Returns an element's calculated size as read-only text for a schematic node. The parameter's
 * stored string is preferred, and its value-string form is the fallback.
 */
using Autodesk.Revit.DB;
using BuiltInParameter = Autodesk.Revit.DB.BuiltInParameter;

using RalviNix.SchematicTools.Models.Schematic.Graph;
using RalviNix.SchematicTools.Parameters;
using RalviNix.SchematicTools.Properties;

namespace ExportProperties
{
    internal class FreeSizeParameter : AbstractParameter
    {
        public override string ShortName => Resources.ParamNameFreeSize;
        public override string FullName => Resources.ParamNameFreeSize;

        public FreeSizeParameter(Document document)
            : base(document)
        {
        }

        private string GetFreSizeString(Element element)
        {
            // Both reads use the same built-in parameter. AsValueString gives the display form and
            // AsString gives the stored text, and either one is null when the parameter is absent.
            string freeSize = element
                .get_Parameter(BuiltInParameter.RBS_CALCULATED_SIZE)
?.AsValueString();
            string calculatedSize = element
                .get_Parameter(BuiltInParameter.RBS_CALCULATED_SIZE)
?.AsString();
            // An empty stored string also falls back, so the result can be null when neither form
            // has text.
            if (!string.IsNullOrEmpty(calculatedSize))
            {
                return calculatedSize;
            }

            return freeSize;
        }

        public override IParameterValue LookupValue(ISchematicNode node)
        {
            Element element = DocumentRepository.GetElement(node.Id);
            string freeSize = GetFreSizeString(element);
            return new ReadOnlyParameterValue(this, freeSize);
        }
    }
}
