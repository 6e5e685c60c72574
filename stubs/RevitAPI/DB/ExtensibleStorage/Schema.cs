// Stand-in for Revit's Autodesk.Revit.DB.ExtensibleStorage.Schema: a registered data schema; kept in a process-wide list.
namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public class Schema
    {
        private static readonly List<Schema> Registered = new List<Schema>();
        internal Schema(Guid guid, string name, IList<Field> fields)
        {
            GUID = guid;
            SchemaName = name;
            Fields = fields;
            foreach (var field in fields)
                field.Schema = this;
            // A repeated GUID is registered again here; Revit refuses it.
            Registered.Add(this);
        }
        public Guid GUID { get; }
        public string SchemaName { get; }
        public IList<Field> Fields { get; }
        public static IList<Schema> ListSchemas() => Registered.ToList();
        public static Schema Lookup(Guid guid) => Registered.FirstOrDefault(s => s.GUID == guid);
        public Field GetField(string fieldName) => Fields.FirstOrDefault(f => f.FieldName == fieldName);
    }
}
