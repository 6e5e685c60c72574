using QuikGraph;
using static Autodesk.Revit.DB.XYZ;

namespace RalviNix.SmartAnnotation.Models.Graph;

/// <summary>
/// Represents an edge in the dimension graph used for element dimensioning and constraint generation.
/// </summary>
internal class DimensionGraphEdge : IEdge<DimensionGraphNode>
{
    #region Properties

    /// <summary>
    /// Gets or sets the source node of the edge.
    /// </summary>
    public DimensionGraphNode Source { get; set; }
    
    /// <summary>
    /// Gets or sets the target node of the edge.
    /// </summary>
    public DimensionGraphNode Target { get; set; }

    /// <summary>
    /// Gets or sets the length of the edge.
    /// </summary>
    public double Length { get; set; }
    
    /// <summary>
    /// Gets or sets the direction of the edge.
    /// </summary>
    public Autodesk.Revit.DB.XYZ Direction { get; set; }
    
    /// <summary>
    /// Gets or sets the path ID associated with the edge.
    /// </summary>
    public int PathId { get; set; }
    
    /// <summary>
    /// Gets or sets a value indicating whether the edge is a reversed edge.
    /// </summary>
    public bool IsReverseEdge { get; set; }

    #endregion

    #region Methods
    
    /// <summary>
    /// Returns a new instance of the edge with swapped source and target nodes.
    /// </summary>
    /// <returns>A reversed instance of the <see cref="DimensionGraphEdge"/>.</returns>
    internal DimensionGraphEdge Reverse()
    {
        // Length, direction and path stay the same; Direction is not negated even though the ends
        // swap.
        return new DimensionGraphEdge
        {
            Source = Target,
            Target = Source,
            Length = Length,
            Direction = Direction,
            PathId = PathId,
            IsReverseEdge = true
        };
    }
    #endregion
}
