using System.Collections.Generic;

namespace RalviNix.SmartAnnotation.RevitJsonModels;

/// <summary>
/// There is no constructor, so every property here, including Points, is null until assigned.
/// </summary>
public class ReferencesJsonModel
{
    public string ElementId { get; set; }

    /// <summary>
    /// Category of the element
    /// </summary>
    public string Category { get; set; }

    /// <summary>
    /// The type of reference. e.g (point, grid, midplane, face)
    /// </summary>
    public string Type { get; set; }

    /// <summary>
    /// Placement point of reference.
    /// </summary>
    public string Reference { get; set; }

    /// <summary>
    /// Center of the reference (e.g midpoint of the line)
    /// </summary>
    public XYZModel Origin { get; set; }

    /*To provide the Grid XY & Level XZ cases */
    public IList<XYZModel> Points { get; set; }
    /// <summary>
    /// Direction and Orientation are set independently; nothing here keeps them consistent.
    /// </summary>
    public XYZModel Direction { get; set; }
    public string Orientation { get; set; }
}
