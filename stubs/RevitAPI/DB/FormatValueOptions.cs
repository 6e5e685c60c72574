// Stand-in for Revit's Autodesk.Revit.DB.FormatValueOptions: options of formatting a value.
namespace Autodesk.Revit.DB
{
    public class FormatValueOptions
    {
        public bool AppendUnitSymbol { get; set; }
        public FormatOptions FormatOptions { get; private set; }
        public void SetFormatOptions(FormatOptions formatOptions) => FormatOptions = formatOptions;
    }
}
