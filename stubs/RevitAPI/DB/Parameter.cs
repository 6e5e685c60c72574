// Stand-in for Revit's Autodesk.Revit.DB.Parameter: a typed value held by an element, by BuiltInParameter and by name.
namespace Autodesk.Revit.DB
{
    public class Parameter
    {
        private object _value;

        /// <summary>
        /// Revit's Parameter has no public constructor, and parameters come only from elements;
        /// this stub lets callers build them.
        /// </summary>
        public Parameter(Definition definition, StorageType storageType, object value = null)
        {
            Definition = definition;
            StorageType = storageType;
            _value = value;
        }

        public Parameter(string name, StorageType storageType, ForgeTypeId dataType = null, BuiltInParameter builtIn = BuiltInParameter.INVALID)
            : this(new InternalDefinition(name, builtIn, dataType), storageType)
        {
        }

        public Parameter(BuiltInParameter builtIn, StorageType storageType, ForgeTypeId dataType = null)
            : this(builtIn.ToString(), storageType, dataType, builtIn)
        {
        }

        public Definition Definition { get; }
        public StorageType StorageType { get; }
        public Element Element { get; internal set; }
        public bool IsReadOnly { get; set; }
        public bool IsShared { get; set; }
        public Guid GUID { get; set; }
        public BuiltInParameter BuiltIn => Definition is InternalDefinition d ? d.BuiltInParameter : BuiltInParameter.INVALID;
        public ElementId Id => BuiltIn != BuiltInParameter.INVALID ? new ElementId(BuiltIn) : ElementId.InvalidElementId;
        public bool HasValue => _value != null;
        /// <summary>Text the host shows for the value; when unset, the value in plain form.</summary>
        public string ValueString { get; set; }

        public double AsDouble() => _value is IConvertible ? Convert.ToDouble(_value) : 0;
        public int AsInteger() => _value is IConvertible ? Convert.ToInt32(_value) : 0;
        public string AsString() => _value as string;
        public ElementId AsElementId() => _value as ElementId ?? ElementId.InvalidElementId;

        /// <summary>The value as text: the host's text when set, else strings as they are, numbers in internal units.</summary>
        public string AsValueString() => ValueString ?? _value switch
        {
            null => null,
            string text => text,
            ElementId id => Element?.Document?.GetElement(id)?.Name ?? id.ToString(),
            double number => number.ToString(System.Globalization.CultureInfo.InvariantCulture),
            _ => Convert.ToString(_value, System.Globalization.CultureInfo.InvariantCulture)
        };

        public bool Set(double value) => SetValue(value, StorageType.Double);
        public bool Set(int value) => SetValue(value, StorageType.Integer);
        public bool Set(string value) => SetValue(value, StorageType.String);
        public bool Set(ElementId value) => SetValue(value, StorageType.ElementId);

        /// <summary>Unit the value is shown in.</summary>
        public ForgeTypeId DisplayUnit { get; set; } = UnitTypeId.General;

        public ForgeTypeId GetUnitTypeId() => DisplayUnit;

        private bool SetValue(object value, StorageType type)
        {
            // Revit throws ModificationOutsideTransactionException when a value is set outside an
            // open transaction; this stub sets it without any transaction.
            if (IsReadOnly || type != StorageType)
                return false;
            _value = value;
            ValueString = null;
            Element?.Document?.Modified.Add(Element.Id);
            return true;
        }

        public bool ClearValue() => SetValue(null, StorageType);
    }
}
