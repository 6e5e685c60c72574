// Stand-in for Revit's Autodesk.Revit.DB.FormatOptions: how values of a spec are shown.
namespace Autodesk.Revit.DB
{
    public class FormatOptions
    {
        public FormatOptions() : this(Autodesk.Revit.DB.UnitTypeId.Feet) { }
        public FormatOptions(ForgeTypeId unitTypeId)
        {
            UnitTypeId = unitTypeId;
        }
        public ForgeTypeId UnitTypeId { get; set; }
        public double Accuracy { get; set; } = 0.01;
        public bool UseDefault { get; set; }
        public ForgeTypeId GetUnitTypeId() => UnitTypeId;
        /// <summary>
        /// Always empty here; Revit gives the symbol chosen for the unit.
        /// </summary>
        public ForgeTypeId GetSymbolTypeId() => new ForgeTypeId();

        public DisplayUnitType DisplayUnits => UnitTypeId.ToDisplayUnitType();
    }
}
