/*
 * Wraps one Revit parameter, kept only as its definition name and the category it was found on.
 * Every lookup searches the node's element again for a parameter with that name. Values become
 * editable entries when the parameter was writable, and read-only entries otherwise. SetValue
 * writes text back after parsing it for the parameter's storage type.
 */
using System.Globalization;
using Autodesk.Revit.DB;
using RalviNix.SchematicTools.Models.Schematic.Graph;

namespace RalviNix.SchematicTools.Parameters
{
    /// <summary>
    /// A Revit parameter of the elements of a category, by its name; values of parameters that can
    /// be written are editable.
    /// </summary>
    public class BuiltInParameter : AbstractParameter
    {
        private readonly string _name;
        private readonly BuiltInCategory _category;
        private readonly bool _isEditable;

        public BuiltInParameter(BuiltInCategory category, Parameter parameter, Document document) : base(document)
        {
            _category = category;
            _name = parameter.Definition.Name;
            // Editability is fixed here from the sample parameter. None and ElementId storage are
            // excluded, so element references always show as read-only.
            _isEditable = !parameter.IsReadOnly && parameter.StorageType != StorageType.None && parameter.StorageType != StorageType.ElementId;
        }

        public override string ShortName => _name;

        public override string FullName => LabelUtils.GetLabelFor(_category) + ": " + _name;

        public override bool IsEditable => _isEditable;

        public override IParameterValue LookupValue(ISchematicNode node)
        {
            // A node whose element is missing or lacks the parameter gets a default value, not
            // null.
            var parameter = DocumentRepository.GetElement(node.Id)?.LookupParameter(_name);
            if (parameter == null)
                return new DefaultParameterValue(this);

            // Text storage is read as it is stored. Other types use Revit's formatted display
            // text.
            var value = parameter.StorageType == StorageType.String ? parameter.AsString() : parameter.AsValueString();
            return IsEditable ? new EditableParameterValue(this, node, value) : new ReadOnlyParameterValue(this, value);
        }

        /// <summary>
        /// Writes text to the element's parameter, parsed for its storage type; false when the
        /// element lacks it or the text does not parse.
        /// </summary>
        public bool SetValue(Element element, string value)
        {
            var parameter = element?.LookupParameter(_name);
            if (parameter == null || parameter.IsReadOnly)
                return false;

            switch (parameter.StorageType)
            {
                case StorageType.String:
                    return parameter.Set(value);
                case StorageType.Integer:
                    return int.TryParse(value, NumberStyles.Integer, CultureInfo.CurrentCulture, out var i) && parameter.Set(i);
                case StorageType.Double:
                    // Text is parsed in the current culture and read in the parameter's display
                    // unit, then converted to internal units. For example, 250 on a millimetre
                    // parameter is stored as about 0.82 feet.
                    return double.TryParse(value, NumberStyles.Float, CultureInfo.CurrentCulture, out var d)
                        && parameter.Set(UnitUtils.ConvertToInternalUnits(d, parameter.GetUnitTypeId()));
                default:
                    return false;
            }
        }
    }
}
