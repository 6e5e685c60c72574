/*
 * Holds a single settable Name string.
 */
namespace RalviNix.SmartAnnotation.Models
{
    public interface IFabricationDimensionName
    {
        string Name { get; set; }
    }
}
