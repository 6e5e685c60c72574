using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Autodesk.Revit.DB;
using ExportProperties;
using RalviNix.SchematicTools.Models.Schematic.Actions;
using RalviNix.SchematicTools.Parameters;

namespace RalviNix.SchematicTools.Exporters
{
    /// <summary>
    /// Export columns: the public readable properties of a row type (numbers in the document's
    /// display units, titled from the resources), or the schematic's parameters.
    /// </summary>
    internal class PropertyDescriptions
    {
        /// <summary>
        /// The properties named here hold numbers in internal units and are shown in the display
        /// unit the document sets for the spec. Properties not listed are written as they are.
        /// </summary>
        private static readonly Dictionary<string, ForgeTypeId> Specs = new Dictionary<string, ForgeTypeId>
        {
            ["Airflow"] = SpecTypeId.AirFlow,
            ["Velocity"] = SpecTypeId.HvacVelocity,
            ["Length"] = SpecTypeId.Length,
            ["Area"] = SpecTypeId.Area,
            ["HydraulicDiameter"] = SpecTypeId.DuctSize,
            ["FrictionLoss"] = SpecTypeId.HvacFriction,
            ["VelocityPressure"] = SpecTypeId.HvacPressure,
            ["FittingPressureDrop"] = SpecTypeId.HvacPressure,
            ["StraightPressureDrop"] = SpecTypeId.HvacPressure,
            ["EquipmentPressureDrop"] = SpecTypeId.HvacPressure,
            ["TotalPressureDrop"] = SpecTypeId.HvacPressure,
        };

        /// <summary>
        /// Only readable, non-indexed properties of a primitive or string type become columns.
        /// Nullable numbers, nested objects and collections are left out.
        /// </summary>
        public IEnumerable<IExportProperty> GetDescription<T>(Units units) =>
            typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0 && (p.PropertyType.IsPrimitive || p.PropertyType == typeof(string)))
                .Select(p => (IExportProperty)new ReflectedProperty(p, Specs.TryGetValue(p.Name, out var spec) ? units.GetFormatOptions(spec).GetUnitTypeId() : null))
                .ToList();

        public IEnumerable<IExportProperty> GetDescription(IEnumerable<IElementParameter> parameters) => new ExportPropertyMapper().Map(parameters);

        private class ReflectedProperty : IExportProperty
        {
            private readonly PropertyInfo _property;
            private readonly ForgeTypeId _unit;

            public ReflectedProperty(PropertyInfo property, ForgeTypeId unit)
            {
                _property = property;
                _unit = unit;
            }

            public string Title => ResourceHandler.GetAppStringByKeyOrDefault(_property.Name, _property.Name);

            public string GetValue(object instance)
            {
                // A row of another type gets a null cell instead of a reflection exception.
                if (!_property.DeclaringType.IsInstanceOfType(instance))
                    return null;
                var value = _property.GetValue(instance);
                // Only doubles with a unit are converted and rounded to two places, e.g. 123.456
                // in display units shows as 123.46. Every other value is formatted in the current
                // culture.
                return value is double d && _unit != null
                    ? System.Math.Round(UnitUtils.ConvertFromInternalUnits(d, _unit), 2).ToString(CultureInfo.CurrentCulture)
                    : System.Convert.ToString(value, CultureInfo.CurrentCulture);
            }

            public override string ToString() => Title;
        }
    }
}
