/*
 * Wraps the produced dimension groups; Empty returns a new instance with its own empty list on
 * every access.
 */
namespace RalviNix.SmartAnnotation.Models;

public class DimensioningResult
{
    public DimensioningResult()
    {
        DimensionGroups = new List<DimensionGroup>();
    }

    public List<DimensionGroup> DimensionGroups { get; set; }

    public static DimensioningResult Empty => new DimensioningResult();
}
