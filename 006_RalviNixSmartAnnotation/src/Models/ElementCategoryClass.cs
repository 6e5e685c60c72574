/*
 * Values are explicit: 1–5, 7 and 8. Casting 0 or 6 gives an unnamed value.
 */
namespace RalviNix.SmartAnnotation.Models
{
    public enum ElementCategoryClass
    {
        Mechanical = 1,
        Electrical = 2,
        Piping = 3,
        General = 4,
        FabricationPart = 5,
        Architectural = 7,
        Structural = 8
    }
}
