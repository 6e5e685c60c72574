/*
 * Strict=0, Relax=1, Auto=2, so default(TagAlignmentMode) is Strict.
 */
namespace RalviNix.SmartAnnotation.Models
{
    public enum TagAlignmentMode
    {
        Strict, Relax, Auto
    }
}
