namespace RalviNix.SmartAnnotation.RevitJsonModels
{
    /// <summary>
    /// Original=0, RotatedTag=1, Rendered=2; the trailing comma adds no member.
    /// </summary>
    public enum BoundingBoxType
    {
        Original,
        RotatedTag,
        Rendered,
    }
}
