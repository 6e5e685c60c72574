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

        public ElementId Id => new ElementId(BuiltInParameter);
    }
}
