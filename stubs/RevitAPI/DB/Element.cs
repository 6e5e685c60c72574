// Stand-in for Revit's Autodesk.Revit.DB.Element: data held in properties, kept by its Document.
namespace Autodesk.Revit.DB
{
    public class Element
    {
        public ElementId Id { get; internal set; } = ElementId.InvalidElementId;
        public Document Document { get; internal set; }
        public virtual string Name { get; set; } = string.Empty;
        public Category Category { get; set; }
        public bool Pinned { get; set; }
        public bool IsValidObject => Document != null && Document.GetElement(Id) == this;

        private readonly List<Parameter> _parameters = new List<Parameter>();

        public ElementId TypeId { get; set; } = ElementId.InvalidElementId;
        public ElementId OwnerViewId { get; set; } = ElementId.InvalidElementId;
        public ElementId GroupId { get; set; } = ElementId.InvalidElementId;
        public ElementId AssemblyInstanceId { get; set; } = ElementId.InvalidElementId;
        public bool ViewSpecific => OwnerViewId != null && OwnerViewId != ElementId.InvalidElementId;
        public string UniqueId { get; set; } = Guid.NewGuid().ToString();
        public virtual Location Location { get; set; }
        public BoundingBoxXYZ BoundingBox { get; set; }
        public GeometryElement Geometry { get; set; }
        public IList<Parameter> Parameters => _parameters;

        public ElementId GetTypeId() => TypeId;
        public virtual ElementId ChangeTypeId(ElementId typeId)
        {
            TypeId = typeId;
            return typeId;
        }

        /// <summary>Gives the element a parameter (host and tests build models with it).</summary>
        public Parameter AddParameter(Parameter parameter)
        {
            parameter.Element = this;
            _parameters.Add(parameter);
            return parameter;
        }

        public Parameter AddParameter(BuiltInParameter builtInParameter, StorageType storageType, object value) =>
            AddParameter(new Parameter(new InternalDefinition(builtInParameter.ToString(), builtInParameter), storageType, value));

        public Parameter get_Parameter(BuiltInParameter parameterId) =>
            _parameters.FirstOrDefault(p => p.Definition is InternalDefinition d && d.BuiltInParameter == parameterId);

        public Parameter get_Parameter(Guid guid) => _parameters.FirstOrDefault(p => p.IsShared && p.GUID == guid);

        /// <summary>
        /// Here the ForgeTypeId is matched against each definition's name, whereas Revit matches
        /// the parameter's own type identifier.
        /// </summary>
        public Parameter get_Parameter(ForgeTypeId parameterTypeId) => _parameters.FirstOrDefault(p => p.Definition.Name == parameterTypeId.TypeId);

        /// <summary>
        /// This matches by definition name as well as by identity; Revit looks up the parameter
        /// bound to that exact definition.
        /// </summary>
        public Parameter get_Parameter(Definition definition) => _parameters.FirstOrDefault(p => p.Definition == definition || p.Definition.Name == definition.Name);

        public Parameter LookupParameter(string name) => _parameters.FirstOrDefault(p => p.Definition.Name == name);

        public IList<Parameter> GetParameters(string name) => _parameters.Where(p => p.Definition.Name == name).ToList();

        public virtual BoundingBoxXYZ get_BoundingBox(View view) => BoundingBox;

        /// <summary>The element's geometry: what the model gave it, else only its bounding box; null without either.</summary>
        public virtual GeometryElement get_Geometry(Options options) => Geometry ?? (BoundingBox == null ? null : new GeometryElement(BoundingBox));

        private readonly Dictionary<Guid, Autodesk.Revit.DB.ExtensibleStorage.Entity> _entities = new Dictionary<Guid, Autodesk.Revit.DB.ExtensibleStorage.Entity>();

        public Autodesk.Revit.DB.ExtensibleStorage.Entity GetEntity(Autodesk.Revit.DB.ExtensibleStorage.Schema schema) =>
            _entities.TryGetValue(schema.GUID, out var entity) ? entity : new Autodesk.Revit.DB.ExtensibleStorage.Entity();

        public void SetEntity(Autodesk.Revit.DB.ExtensibleStorage.Entity entity) => _entities[entity.Schema.GUID] = entity;

        /// <summary>Geometry objects by stable reference (host and tests build models with it).</summary>
        public Dictionary<string, GeometryObject> ReferencedGeometry { get; } = new Dictionary<string, GeometryObject>();

        public GeometryObject GetGeometryObjectFromReference(Reference reference) =>
            ReferencedGeometry.TryGetValue(reference.ConvertToStableRepresentation(Document), out var geometry) ? geometry : null;

        public List<Subelement> Subelements { get; } = new List<Subelement>();

        public IList<Subelement> GetSubelements() => Subelements;

        /// <summary>Types the element may take besides those of its own category (host and tests set them).</summary>
        public List<ElementId> ValidTypeIds { get; } = new List<ElementId>();

        public bool IsValidType(ElementId typeId) =>
            ValidTypeIds.Contains(typeId) || (Document?.GetElement(typeId)?.Category?.Id is ElementId categoryId && categoryId == Category?.Id);

        /// <summary>
        /// Revit reports whether the element is permanently hidden in the view; this stub gives
        /// true only for elements outside IsolatedIds while a temporary hide or isolate is active,
        /// and never for permanent hiding.
        /// </summary>
        public bool IsHidden(View view) => view.IsTemporaryHideIsolateActive() && !view.IsolatedIds.Contains(Id);
    }
}
