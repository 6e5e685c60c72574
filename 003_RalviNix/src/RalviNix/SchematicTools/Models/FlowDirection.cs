namespace RalviNix.SchematicTools.Models
{
    /// <summary>
    /// Fluid flow direction
    /// </summary>
    public enum FlowDirection
    {
        /// <summary>
        /// The values are signs, so a direction can be multiplied into a length or offset.
        /// </summary>
        Forward = 1,
        Backward = -1
    }
}
