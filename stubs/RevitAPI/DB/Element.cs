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

        public virtual Location Location { get; set; }
        public ElementId TypeId { get; set; } = ElementId.InvalidElementId;
        public ElementId LevelId { get; set; } = ElementId.InvalidElementId;
        public BoundingBoxXYZ BoundingBox { get; set; }
        public ElementId OwnerViewId { get; set; } = ElementId.InvalidElementId;
        public List<Parameter> ParameterList { get; } = new List<Parameter>();
        public IList<Parameter> Parameters => ParameterList;

        public ElementId GetTypeId() => TypeId;

        public Parameter get_Parameter(BuiltInParameter parameter) => ParameterList.FirstOrDefault(p => p.BuiltIn == parameter);

        public Parameter LookupParameter(string name) => ParameterList.FirstOrDefault(p => p.Definition.Name == name);

        public IList<Parameter> GetParameters(string name) => ParameterList.Where(p => p.Definition.Name == name).ToList();

        public BoundingBoxXYZ get_BoundingBox(View view) => BoundingBox;

        /// <summary>Adds a parameter to the element (host and tests build models with it).</summary>
        public Parameter AddParameter(Parameter parameter)
        {
            parameter.Element = this;
            ParameterList.Add(parameter);
            return parameter;
        }

        /// <summary>The element's geometry: here only its bounding box; null without one.</summary>
        public GeometryElement get_Geometry(Options options) => BoundingBox == null ? null : new GeometryElement(BoundingBox);
    }
}
