// Stand-in for Revit's Autodesk.Revit.DB.Parameter: a typed value of an element, by BuiltInParameter and by name.
namespace Autodesk.Revit.DB
{
    public class Parameter
    {
        private object _value;

        public Parameter(string name, StorageType storageType, ForgeTypeId dataType = null, BuiltInParameter builtIn = BuiltInParameter.INVALID)
        {
            Definition = new Definition(name, dataType);
            StorageType = storageType;
            BuiltIn = builtIn;
        }

        public Parameter(BuiltInParameter builtIn, StorageType storageType, ForgeTypeId dataType = null)
            : this(builtIn.ToString(), storageType, dataType, builtIn)
        {
        }

        public Element Element { get; internal set; }
        public Definition Definition { get; }
        public BuiltInParameter BuiltIn { get; }
        public StorageType StorageType { get; }
        public bool IsReadOnly { get; set; }
        public bool HasValue => _value != null;
        public ElementId Id => new ElementId(BuiltIn);
        /// <summary>Text the host shows for the value; when unset, the value in plain form.</summary>
        public string ValueString { get; set; }

        public double AsDouble() => _value is double d ? d : 0.0;
        public int AsInteger() => _value is int i ? i : 0;
        public string AsString() => _value as string;
        public ElementId AsElementId() => _value as ElementId ?? ElementId.InvalidElementId;
        public string AsValueString() => ValueString ?? (_value is double d ? d.ToString(System.Globalization.CultureInfo.InvariantCulture) : _value?.ToString());

        public bool Set(double value) => SetValue(value, StorageType.Double);
        public bool Set(int value) => SetValue(value, StorageType.Integer);
        public bool Set(string value) => SetValue(value, StorageType.String);
        public bool Set(ElementId value) => SetValue(value, StorageType.ElementId);

        /// <summary>Unit the value is shown in.</summary>
        public ForgeTypeId DisplayUnit { get; set; } = UnitTypeId.General;

        public ForgeTypeId GetUnitTypeId() => DisplayUnit;

        private bool SetValue(object value, StorageType type)
        {
            if (IsReadOnly || type != StorageType)
                return false;
            _value = value;
            ValueString = null;
            Element?.Document?.Modified.Add(Element.Id);
            return true;
        }
    }
}
