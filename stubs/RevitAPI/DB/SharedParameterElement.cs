// Stand-in for Revit's Autodesk.Revit.DB.SharedParameterElement: a shared parameter in the project.
namespace Autodesk.Revit.DB
{
    public class SharedParameterElement : Element
    {
        public Guid GuidValue { get; set; }
        public InternalDefinition Definition { get; set; }
        public InternalDefinition GetDefinition() => Definition;

        public bool HideWhenNoValue { get; set; }
        public bool ShouldHideWhenNoValue() => HideWhenNoValue;
    }
}
