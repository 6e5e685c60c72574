// Stand-in for Revit's Autodesk.Revit.DB.InternalDefinition: the definition of a built-in or project parameter.
namespace Autodesk.Revit.DB
{
    public class InternalDefinition : Definition
    {
        public InternalDefinition(string name, BuiltInParameter builtInParameter = BuiltInParameter.INVALID, ForgeTypeId dataType = null)
            : base(name, dataType)
        {
            BuiltInParameter = builtInParameter;
        }

        public BuiltInParameter BuiltInParameter { get; }

        public ElementId Id => SharedId ?? new ElementId(BuiltInParameter);

        /// <summary>The id of the SharedParameterElement a shared parameter's definition belongs to.</summary>
        public ElementId SharedId { get; set; }
    }
}
