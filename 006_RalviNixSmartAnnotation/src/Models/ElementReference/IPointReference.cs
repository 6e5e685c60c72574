namespace RalviNix.SmartAnnotation.Models.ElementReference
{
    /// <summary>
    /// A reference a dimension attaches to at a single point, its Origin.
    /// </summary>
    public interface IPointReference : IReference
    {
    }
}
