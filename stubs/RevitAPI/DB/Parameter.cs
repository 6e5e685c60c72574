// Stand-in for Revit's Autodesk.Revit.DB.Parameter: a typed value held by an element.
namespace Autodesk.Revit.DB
{
    public class Parameter
    {
        private object _value;

        public Parameter(Definition definition, StorageType storageType, object value = null)
        {
            Definition = definition;
            StorageType = storageType;
            _value = value;
        }

        public Definition Definition { get; }
        public StorageType StorageType { get; }
        public Element Element { get; internal set; }
        public bool IsReadOnly { get; set; }
        public bool IsShared { get; set; }
        public Guid GUID { get; set; }
        public ElementId Id => Definition is InternalDefinition d && d.BuiltInParameter != BuiltInParameter.INVALID
            ? new ElementId(d.BuiltInParameter) : ElementId.InvalidElementId;
        public bool HasValue => _value != null;

        public double AsDouble() => _value is IConvertible ? Convert.ToDouble(_value) : 0;
        public int AsInteger() => _value is IConvertible ? Convert.ToInt32(_value) : 0;
        public string AsString() => _value as string;
        public ElementId AsElementId() => _value as ElementId ?? ElementId.InvalidElementId;

        /// <summary>The value as text: strings as they are, numbers in internal units.</summary>
        public string AsValueString() => _value switch
        {
            null => null,
            string text => text,
            ElementId id => Element?.Document?.GetElement(id)?.Name ?? id.ToString(),
            double number => number.ToString(System.Globalization.CultureInfo.InvariantCulture),
            _ => Convert.ToString(_value, System.Globalization.CultureInfo.InvariantCulture)
        };

        public ForgeTypeId GetUnitTypeId() => new ForgeTypeId();

        public bool Set(double value) => SetValue(value);
        public bool Set(int value) => SetValue(value);
        public bool Set(string value) => SetValue(value);
        public bool Set(ElementId value) => SetValue(value);
        public bool SetValueString(string value) => SetValue(value);

        private bool SetValue(object value)
        {
            if (IsReadOnly)
                return false;
            _value = value;
            return true;
        }

        public bool ClearValue() => SetValue(null);
    }
}
