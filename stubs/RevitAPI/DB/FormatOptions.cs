// Stand-in for Revit's Autodesk.Revit.DB.FormatOptions: the unit a spec is shown in.
namespace Autodesk.Revit.DB
{
    public class FormatOptions
    {
        private readonly ForgeTypeId _unitTypeId;

        public FormatOptions(ForgeTypeId unitTypeId)
        {
            _unitTypeId = unitTypeId;
        }

        public double Accuracy { get; set; } = 0.01;
        public bool UseDefault { get; set; }

        public ForgeTypeId GetUnitTypeId() => _unitTypeId;
        public ForgeTypeId GetSymbolTypeId() => new ForgeTypeId();
    }
}
