/*
 * Lists three trigger modes: any enum value, all enum values, or a heuristic.
 */
namespace Analyzer.Utilities.Options
{
    internal enum EnumValuesPrefixTrigger
    {
        AnyEnumValue,
        AllEnumValues,
        Heuristic
    }
}
