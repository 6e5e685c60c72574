// Stand-in for Revit's Autodesk.Revit.DB.ExtensibleStorage.SchemaBuilder: builds a schema.
namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public class SchemaBuilder
    {
        private readonly Guid _guid;
        private readonly List<Field> _fields = new List<Field>();
        private string _name;
        public SchemaBuilder(Guid guid)
        {
            _guid = guid;
        }
        public SchemaBuilder SetSchemaName(string schemaName)
        {
            _name = schemaName;
            return this;
        }
        /// <summary>
        /// fieldType is ignored; Revit keeps it and rejects values of other types.
        /// </summary>
        public FieldBuilder AddSimpleField(string fieldName, Type fieldType)
        {
            _fields.Add(new Field(fieldName));
            return new FieldBuilder();
        }
        public Schema Finish() => new Schema(_guid, _name, _fields);
    }
}
