/*
 * Skip=0, Pass=1, Fail=2, which makes Skip the default.
 */
namespace RalviNix.SmartAnnotation.TagAlternateFilter
{
    public enum AlternateFilterState
    {
        Skip,
        Pass,
        Fail
    }
}
