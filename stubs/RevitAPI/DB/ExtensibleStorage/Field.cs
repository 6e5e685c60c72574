// Stand-in for Revit's Autodesk.Revit.DB.ExtensibleStorage.Field: a field of a schema.
namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public class Field
    {
        internal Field(string fieldName)
        {
            FieldName = fieldName;
        }
        public string FieldName { get; }
        public Schema Schema { get; internal set; }
    }
}
