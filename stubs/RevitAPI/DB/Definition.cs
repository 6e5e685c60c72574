// Stand-in for Revit's Autodesk.Revit.DB.Definition: a parameter's name and data type.
namespace Autodesk.Revit.DB
{
    public class Definition
    {
        public Definition(string name, ForgeTypeId dataType = null)
        {
            Name = name;
            DataType = dataType ?? new ForgeTypeId();
        }

        public string Name { get; }
        public ForgeTypeId DataType { get; set; }
        public ForgeTypeId GetDataType() => DataType;

        public bool IsValidObject => true;
    }
}
