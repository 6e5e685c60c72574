// Stand-in for Revit's Autodesk.Revit.DB.ExtensibleStorage.Entity: the values of one schema stored on an element.
namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public class Entity
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        public Entity() { }
        public Entity(Schema schema)
        {
            Schema = schema;
        }
        public Schema Schema { get; }
        public bool IsValid() => Schema != null;
        public T Get<T>(Field field) => _values.TryGetValue(field.FieldName, out var value) ? (T)value : default;
        public T Get<T>(string fieldName) => _values.TryGetValue(fieldName, out var value) ? (T)value : default;
        /// <summary>
        /// Stores under any name, unlike Revit, which throws for a field outside the schema.
        /// </summary>
        public void Set<T>(Field field, T value) => _values[field.FieldName] = value;
        public void Set<T>(string fieldName, T value) => _values[fieldName] = value;
    }
}
