/*
 * Values 0–4 share names and numbers with DimensionPlacement; Element, at 5, does not.
 */
namespace RalviNix.SmartAnnotation.Models.ElementReference
{
    public enum ElementReferenceType
    {
        CenterLine = 0,
        Face = 1,
        InteriorFace = 2,
        ExteriorFace = 3,
        ObjectCenter = 4,
        Element = 5
    }
}
