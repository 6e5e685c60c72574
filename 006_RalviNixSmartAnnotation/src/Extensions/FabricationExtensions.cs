using System;
using Autodesk.Revit.DB;

namespace RalviNix.SmartAnnotation.Extensions
{
    internal static class FabricationExtensions
    {
        public static int GetGroupCount(this FabricationService service)
        {
            return service.PaletteCount;
        }

        public static string GetFabricationGroupName(this FabricationService service, int group)
        {
            return service.GetPaletteName(group);
        }

        public static ForgeTypeId MapDimensionType(this FabricationDimensionUnitType unitType)
        {
            // Length and Angle (as the shared parameter file is read) map like the linear and
            // angular units; unit types not listed here throw instead of mapping to a default spec.
            return unitType switch
            {
                FabricationDimensionUnitType.Text => SpecTypeId.String.Text,
                FabricationDimensionUnitType.LinearUnits or FabricationDimensionUnitType.Length => SpecTypeId.Length,
                FabricationDimensionUnitType.AngularUnits or FabricationDimensionUnitType.Angle => SpecTypeId.Angle,
                _ => throw new ArgumentOutOfRangeException(nameof(unitType), unitType, null)
            };
        }
    }
}
