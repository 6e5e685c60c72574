// Stand-in for Revit's Autodesk.Revit.DB.FabricationServiceButton: a button of a fabrication service palette.
namespace Autodesk.Revit.DB
{
    public class FabricationServiceButton
    {
        public FabricationServiceButton(string name, int conditionCount = 1)
        {
            Name = name;
            ConditionCount = conditionCount;
        }
        public string Name { get; }
        public int ConditionCount { get; }

        public List<string> ConditionNames { get; } = new List<string>();
        public string GetConditionName(int condition) => condition < ConditionNames.Count ? ConditionNames[condition] : string.Empty;
    }
}
