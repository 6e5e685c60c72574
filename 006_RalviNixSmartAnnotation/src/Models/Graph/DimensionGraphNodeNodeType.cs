/*
 * Dimension graph node kinds: Element=0, ReferenceLine=1, Root=2.
 */
namespace RalviNix.SmartAnnotation.Models.Graph
{
    internal enum DimensionGraphNodeNodeType
    {
        Element,
        ReferenceLine,
        Root
    }
}
